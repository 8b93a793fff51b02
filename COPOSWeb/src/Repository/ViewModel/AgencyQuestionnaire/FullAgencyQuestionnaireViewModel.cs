/*
 * Holds a list of questionnaire sections so they can be shown together; the list is null until
 * set.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.AgencyQuestionnaire
{
    public class FullAgencyQuestionnaireViewModel
    {
        public List<AgencyQuestionnaireSectionViewModel> Sections { get; set; }
    }
}
