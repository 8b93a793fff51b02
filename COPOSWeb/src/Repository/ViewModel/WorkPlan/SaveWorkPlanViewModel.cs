/*
 * A save result: a validity flag, a list of messages and the community action plan model.
 */
namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class SaveWorkPlanViewModel
    {
        public bool IsValid { get; set; }
        public List<string> Messages { get; set; }

        public CommunityActionPlanViewModel CommunityActionPlanViewModel { get; set; }
    }
}
