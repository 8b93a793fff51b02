/*
 * Sorts questionnaire rows into submitted, accepted and in-progress lists and adds a first section
 * id and a work type name. Each row carries the agency's identity and review details, and
 * SubmissionDate is nullable, so a row with no submission holds null.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AgencyQuestionnaire
{
    public class ReviewAgencyQuestionnairesViewModel
    {
        public int FirstSectionId { get; set; }
        public List<ReviewAgencyQuestionnaireViewModel> SubmittedQuestionnaires { get; set; }
        public List<ReviewAgencyQuestionnaireViewModel> AcceptedQuestionnaires { get; set; }
        public List<ReviewAgencyQuestionnaireViewModel> InProgressQuestionnaires { get; set; }
        public string WorkTypeName { get; set; }
    }

    public class ReviewAgencyQuestionnaireViewModel
    {
        public string AgencyName { get; set; }
        public int AgencyId { get; set; }
        public DateTime? SubmissionDate { get; set; }
        public string ApproverName { get; set; }
        public string Status { get; set; }
        public string ProgramSpecialistName { get; set; }
    }
}
