/*
 * A report entity: the period's start and end, each quarter's end and lock dates, the federal
 * fiscal year, and lock and feature flags. PreviousReportId links the report of the year before
 * through PreviousReport. Both collections start as empty sets.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository;

/// <summary>
/// One reporting period of a work type: its dates, quarter locks and flags. PreviousReport links
/// the report of the year before.
/// </summary>
public partial class Report
{
    public int ReportId { get; set; }

    public string? Name { get; set; }

    /// <summary>
    /// The monitoring service shows the year of this date as the report year, and 0 when it is
    /// null.
    /// </summary>
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// When this is null, the monitoring service treats the report as ending one year after
    /// StartDate, or one year after today when StartDate is null too.
    /// </summary>
    public DateTime? EndDate { get; set; }

    public DateTime? Quarter1LockDate { get; set; }

    public DateTime? Quarter2LockDate { get; set; }

    public DateTime? Quarter3LockDate { get; set; }

    public DateTime? Quarter4LockDate { get; set; }

    public DateTime? TargetLockDate { get; set; }

    public DateTime? SelfAssessmentLockDate { get; set; }

    public bool? AdminLock { get; set; }

    public bool? QuarterlyReport { get; set; }

    public bool? RunScripts { get; set; }

    public string? IsfileName { get; set; }

    public string? CsbggrantNumber { get; set; }

    public DateTime? FederalFiscalYearStartDate { get; set; }

    public DateTime? FederalFiscalYearEndDate { get; set; }

    /// <summary>
    /// This is the key that PreviousReport loads; null leaves the report with no earlier year
    /// linked.
    /// </summary>
    public int? PreviousReportId { get; set; }

    public DateTime? TargetEndDate { get; set; }

    public DateTime? Quarter1EndDate { get; set; }

    public DateTime? Quarter2EndDate { get; set; }

    public DateTime? Quarter3EndDate { get; set; }

    public DateTime? Quarter4EndDate { get; set; }

    public bool? LockDataForReportingToNascsp { get; set; }

    public DateTime? AgencyQuestionnaireDueDate { get; set; }

    public int CurrentQuarter { get; set; }

    public bool? AllowDiscretionaryRequests { get; set; }

    public bool TargetLockDateApplicable { get; set; }

    public int? WorkTypeId { get; set; }

    public virtual Report? PreviousReport { get; set; }

    /// <summary>
    /// Starts as an empty set, so jobs can be added to a new report without a null check.
    /// </summary>
    public virtual ICollection<Job> Jobs { get; set; } = new HashSet<Job>();

    public virtual ICollection<ReportGrantNumber> ReportGrantNumbers { get; set; } = new HashSet<ReportGrantNumber>();
}
