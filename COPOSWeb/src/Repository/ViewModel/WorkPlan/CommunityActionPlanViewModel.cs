/*
 * A community action plan form. It holds answer rows (need, existing and funded program, order),
 * questions with answers and optional character limits, contract details, and a read-only flag. It
 * also holds the send-back and status models that the enrollment goals and subcontractor models
 * use too.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.ViewModel.WorkPlan
{
    public class CommunityActionPlanViewModel
    {
        public List<CommunityActionPlanAnswerViewModel> Answers { get; set; }
        public List<CommunityActionPlanQuestionViewModel> Questions { get; set; }
        public string ContractNumber { get; set; }
        public DateTime? ContractStartDate { get; set; }
        public bool ContractExpired { get; set; }
        public bool Readonly { get; set; }
        public WorkPlanSendBackViewModel WorkPlanSendBackModel { get; set; }
        public int ReportYear { get; set; }

        public WorkPlanStatusViewModel Status { get; set; }
    }

    public class CommunityActionPlanAnswerViewModel
    {
        public int AgencyId { get; set; }
        public int ReportId { get; set; }
        public string IdentifiedNeed { get; set; }
        public string ExistingProgram { get; set; }
        public string FundedProgram { get; set; }
        public int Order { get; set; }
    }

    public class CommunityActionPlanQuestionViewModel
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// Nullable, so a question can have no character limit.
        /// </summary>
        public int? CharacterLimit { get; set; }
    }
}
