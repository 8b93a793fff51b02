/*
 * Holds one free-text MoreInformation string, which is null until set.
 */
using System.ComponentModel.DataAnnotations;

namespace COPOSWeb.Repository.ViewModel.AgencyQuestionnaire
{
    public class AgencyQuestionnaireMoreInformationViewModel
    {
        public string MoreInformation { get; set; }
    }
}
