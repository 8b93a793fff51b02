/*
 * Feeds the feedback page: subject choices, the agency and user, program specialist contact
 * details, and local admins. QuestionsCommentsLogViewModel separately wraps the question and
 * comment log entries.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel.FeedBack
{
    public class FeedBackViewModel
    {
        public List<QCSubjectDTO> subjects { get; set; }
        public string AgencyName { get; set; }
        public UserDTO UsrDTO { get; set; }
        public string ProgramSpecialistTitle { get; set; }
        public string ProgramSpecialistName { get; set; }
        public string ProgramSpecialistPhone { get; set; }
        public string ProgramSpecialistEmail { get; set; }
        /// <summary>
        /// Only this list is marked nullable, so readers should expect null here.
        /// </summary>
        public List<string>? LocalAdmins { get; set; }
    }
    
    public class QuestionsCommentsLogViewModel
    {
        public List<QuestionsCommentsLogDTO> QuestionsCommentsLogs { get; set; }
    }
}
