/*
 * Names a processed agency work plan and whether to update its standard.
 */
namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class WorkPlanProcessedViewModel
    {
        public int AgencyId { get; set; }
        public string AgencyName { get; set; }
        public bool UpdateWorkPlanStandard { get; set; }
    }
}
