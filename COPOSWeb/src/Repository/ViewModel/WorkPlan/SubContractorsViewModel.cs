/*
 * The subcontractor section: a list of subcontractors with decimal amounts and a decimal total,
 * plus the shared send-back model, read-only flag and status model. Total is its own property, not
 * computed from the list.
 */
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class SubContractorsViewModel
    {
        public List<SubContractorViewModel> SubContractors { get; set; }

        public WorkPlanSendBackViewModel WorkPlanSendBackModel { get; set; }

        public bool Readonly { get; set; }

        public decimal Total { get; set; }

        public WorkPlanStatusViewModel Status { get; set; }
    }

    public class SubContractorViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ServicesProvided { get; set; }
        public decimal Amount { get; set; }
    }
}
