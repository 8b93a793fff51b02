/*
 * Holds one discretionary request: its report and agency, requested and processed amounts, three
 * goal texts with their answer codes, narrative and comment text, processing details, and save and
 * submission tracking. It also links to its additional funding answers and to the production plan
 * named by ProductionPlanId.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

public partial class DiscretionaryRequest
{
    public int Id { get; set; }

    public int ReportId { get; set; }

    public int AgencyId { get; set; }

    public int? ProductionPlanId { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Both amounts are nullable whole numbers, so an amount that was never entered stays null
    /// rather than zero.
    /// </summary>
    public int? Amount { get; set; }

    public int? ProcessedAmount { get; set; }

    public int Status { get; set; }

    public string Goal1 { get; set; }

    public string Goal2 { get; set; }

    public string Goal3 { get; set; }

    public string CommunityPartnerships { get; set; }

    public string Programs { get; set; }

    public string FundsNarrative { get; set; }

    public string AgencyComments { get; set; }

    public string MelbenexComments { get; set; }

    public bool Disposed { get; set; }

    public string ContractNumber { get; set; }

    public int? ProcessorId { get; set; }

    public DateTime? ProcessDate { get; set; }

    public int? FullAmountExpended { get; set; }

    public string NotExpendedExplanation { get; set; }

    /// <summary>
    /// Each nullable answer code sits beside the goal text with the same number; null leaves that
    /// answer unset.
    /// </summary>
    public int? Goal1MetAnswer { get; set; }

    public int? Goal2MetAnswer { get; set; }

    public int? Goal3MetAnswer { get; set; }

    public string GoalComments { get; set; }

    public int? IsPilotProject { get; set; }

    public string PilotProjectExplanation { get; set; }

    public bool? ForQuestionnaireOnly { get; set; }

    public DateTime? LastSaved { get; set; }

    public int? LastSavedByUserId { get; set; }
    /// <summary>
    /// Both are nullable, so a request that was never submitted can hold null instead of a date and
    /// a count.
    /// </summary>
    public DateTime? DateSubmitted { get; set; }
    public int? SubmissionCount { get; set; }
    public int? WorkPlanAllocationId { get; set; }

    public virtual ICollection<AdditionalFundingAnswer> AdditionalFundingAnswers { get; set; }

    public virtual ProductionPlan ProductionPlan { get; set; }
}
