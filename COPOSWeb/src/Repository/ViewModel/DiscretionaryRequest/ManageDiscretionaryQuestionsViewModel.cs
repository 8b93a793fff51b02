/*
 * Holds the discretionary request questions for management, with disposed questions kept in a
 * separate list.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.DiscretionaryRequest
{
    public class ManageDiscretionaryQuestionsViewModel
    {
        public List<DiscretionaryRequestQuestionDTO> Questions { get; set; }
        public List<DiscretionaryRequestQuestionDTO> DisposedQuestions { get; set; }
    }
}
