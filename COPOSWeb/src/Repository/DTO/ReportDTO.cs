/*
 * Carries a report's settings and schedule, along with its jobs and funding sources. The schedule
 * includes start and end dates, lock and end dates for each quarter, and target, self-assessment
 * and questionnaire dates. It also holds several nullable flags, grant and file fields, and links
 * to a previous report and a work type.
 */
using System;
using System.Collections.Generic;

namespace COPOSWeb.Repository.DTO;

public class ReportDTO
{
    public int ReportId { get; set; }
    public string Name { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public DateTime? Quarter2LockDate { get; set; }
    public DateTime? TargetLockDate { get; set; }
    public DateTime? Quarter4LockDate { get; set; }
    /// <summary>
    /// These flags are nullable bools, so null is a third state apart from true and false, and
    /// readers must handle it.
    /// </summary>
    public bool? AdminLock { get; set; }
    public bool? QuarterlyReport { get; set; }
    public DateTime? Quarter1LockDate { get; set; }
    public DateTime? Quarter3LockDate { get; set; }
    public DateTime? SelfAssessmentLockDate { get; set; }
    public bool? RunScripts { get; set; }
    public string IsfileName { get; set; }
    public string CsbggrantNumber { get; set; }
    public DateTime? FederalFiscalYearStartDate { get; set; }
    public DateTime? FederalFiscalYearEndDate { get; set; }
    public int? PreviousReportId { get; set; }
    public DateTime? TargetEndDate { get; set; }
    public DateTime? Quarter1EndDate { get; set; }
    public DateTime? Quarter2EndDate { get; set; }
    public DateTime? Quarter3EndDate { get; set; }
    public DateTime? Quarter4EndDate { get; set; }
    public bool? LockDataForReportingToNascsp { get; set; }
    public DateTime? AgencyQuestionnaireDueDate { get; set; }
    /// <summary>
    /// CurrentQuarter is a plain int. This class applies no range check to it and does not derive
    /// it from the quarter dates.
    /// </summary>
    public int CurrentQuarter { get; set; }
    public bool? AllowDiscretionaryRequests { get; set; }
    public bool TargetLockDateApplicable { get; set; }
    public int? WorkTypeId { get; set; }
    /// <summary>
    /// Both lists stay null unless a caller fills them.
    /// </summary>
    public List<JobDTO> Jobs { get; set; }
    public List<ReportFundingSourceDTO> FundingSources { get; set; }
}
