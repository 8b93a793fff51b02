
/*
 * Work plan submission for one agency, with its status, an optional processor and dates, and a
 * comment and completion flag for each of four sections: community action plan, budget, enrollment
 * goals and subcontractors.
 */
namespace COPOSWeb.Repository;

public class WorkPlanSubmission
{
    public int Id { get; set; }
    public int AgencyId { get; set; }
    public int? ReportId { get; set; }
    public int? WorkPlanAllocationId { get; set; }
    public int Status { get; set; }
    public int? ProcessorId { get; set; }

    public DateTime? SubmissionDate { get; set; }

    public DateTime? FirstProcessDate { get; set; }

    public string? CommunityActionPlanComments { get; set; }
    public string? BudgetComments { get; set; }
    public string? EnrollmentGoalsComments { get; set; }
    public string? SubContractorComments { get; set; }

    public bool CommunityActionPlanComplete { get; set; }
    public bool BudgetComplete { get; set; }
    public bool EnrollmentGoalsComplete { get; set; }
    public bool SubContractorsComplete { get; set; }

    /// <summary>
    /// AllSectionsSentBack is nullable, so a row can leave it unset rather than false.
    /// </summary>
    public bool? AllSectionsSentBack { get; set; }
    public DateTime? DateCreated { get; set; }
}
