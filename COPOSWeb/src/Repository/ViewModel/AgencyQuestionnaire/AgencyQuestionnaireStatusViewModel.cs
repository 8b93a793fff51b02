/*
 * Summarizes completion per section and whether the whole questionnaire may be submitted;
 * SubmissionUnavailableReason is a separate string that is not tied to SubmissionAvailable being
 * false.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AgencyQuestionnaire
{
    public class AgencyQuestionnaireStatusViewModel
    {
        public List<AgencyQuestionnaireSectionStatusViewModel>  Sections { get; set; }
        public bool SubmissionAvailable { get; set; }
        public string SubmissionUnavailableReason { get; set; }
    }

    public class AgencyQuestionnaireSectionStatusViewModel
    {
        public string SectionName { get; set; }
        public int SectionId { get; set; }
        public bool Complete { get; set; }
    }
}
