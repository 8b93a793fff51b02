/*
 * Send-back state for a work plan section: comments, a system-admin flag, and flags for the
 * send-back and process actions.
 */
namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class WorkPlanSendBackViewModel
    {
        public string Comments { get; set; }

        public bool SystemAdmin { get; set; }

        public bool CanSendBack { get; set; }

        public bool CanProcess { get; set; }

        public bool SendBackButtonDisabled { get; set; }

        public bool AllSectionsSentBack { get; set; }
    }
}
