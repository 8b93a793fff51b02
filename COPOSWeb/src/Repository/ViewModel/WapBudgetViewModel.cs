/*
 * View models for one Wap budget page. The page model carries header, contract and revision text,
 * the average-cost-per-unit and health-and-safety limits, funding allocations, the budget table,
 * and the save and process state. The table is built from Columns and Categories: each category
 * holds item rows, and each row holds answer cells keyed by column id and type. Many values appear
 * twice, as a raw DateTime? or number and as a display string or element id, so the view can
 * render and address each input without formatting it.
 */
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Repository.ViewModel;

public class WapBudgetViewModel
{
    public string BudgetHeaderText { get; set; }
    public bool Readonly { get; set; }
    public string ContractNumber { get; set; }
    public string DateSubmittedDisplay { get; set; }
    public string ProgramStartDateDisplay { get; set; }
    public string ProgramEndDateDisplay { get; set; }
    public string MasterAgreementStartDateDisplay { get; set; }
    public string MasterAgreementEndDateDisplay { get; set; }

    public string FundingReleaseNumber { get; set; }
    public DateTime? FundingReleaseDate { get; set; }
    public string FundingReleaseDateDisplay { get; set; }
    public string RevisionNumber { get; set; }
    public DateTime? RevisionDate { get; set; }
    public string RevisionDateDisplay { get; set; }

    /// <summary>
    /// AverageCostPerUnit keeps its own validation state beside it: a required flag, an optional
    /// maximum, a validity flag, an error message and the id of its element.
    /// </summary>
    public int AverageCostPerUnit { get; set; }
    public bool AverageCostPerUnitRequired { get; set; }
    public int? AverageCostPerUnitMaxValue { get; set; }
    public bool AverageCostPerUnitIsValid { get; set; }
    public string AverageCostPerUnitErrorMessage { get; set; }
    public string AverageCostPerUnitElementId { get; set; }

    public int ProposedNumberOfUnits { get; set; }
    public string ProposedNumberOfUnitsElementId { get; set; }

    /// <summary>
    /// HealthAndSafetyPercentage is a decimal, while the per-unit and budget amounts beside it are
    /// whole-number ints.
    /// </summary>
    public decimal HealthAndSafetyPercentage { get; set; }
    public int HealthAndSafetyAverageCostPerUnit { get; set; }
    public string HealthAndSafetyAverageCostPerUnitElementId { get; set; }
    public int MaxHealthAndSafetyCostPerUnitAllowed { get; set; }
    public string MaxHealthAndSafetyCostPerUnitAllowedElementId { get; set; }
    public int MaxHealthAndSafetyBudgetAllowed { get; set; }
    public string MaxHealthAndSafetyBudgetAllowedElementId { get; set; }
    public bool HealthAndSafetyBudgetExceedsAllowed { get; set; }

    /// <summary>
    /// The totals are ints, and BudgetTotalMatchesAllocationTotal is stored as a separate flag
    /// rather than computed by this class.
    /// </summary>
    public List<WapBudgetAllocationViewModel> Allocations { get; set; }
    public int AllocationTotal { get; set; }
    public int BudgetTotal { get; set; }
    public int CurrentBudgetAllocationTotal { get; set; }
    public bool BudgetTotalMatchesAllocationTotal { get; set; }

    public List<WapBudgetColumnViewModel> Columns { get; set; }
    public int TotalColumnsInBudgetTable { get; set; }
    public List<WapBudgetCategoryViewModel> Categories { get; set; }

    public string SaveLabelText { get; set; }

    public bool BudgetComplete { get; set; }
    public string BudgetComments { get; set; }
    /// <summary>
    /// SaveFailedMessages has no initializer, so it stays null until something assigns it; guard it
    /// before iterating.
    /// </summary>
    public List<string> SaveFailedMessages { get; set; }

    public bool LoggedInUserIsSystemAdmin { get; set; }
    public bool SendBackAvailable { get; set; }
    public bool ProcessAvailable { get; set; }
    public bool IsProcessed { get; set; }
    public DateTime? ProcessedDate { get; set; }

    /// <summary>
    /// DiscretionaryRequestId is nullable, so the same model can describe a budget with or without
    /// a discretionary request.
    /// </summary>
    public int? DiscretionaryRequestId { get; set; }
    public string Filename { get; set; }
    public string ReportName { get; set; }
    public string AgencyName { get; set; }
    public int AgencyId { get; set; }
    public string LoggedInUserName { get; set; }
    public List<AdditionalFundingAnswerDTO> AdditionalFundingAnswers { get; set; }
}

/// <summary>
/// Allocation line with a whole-number amount and its received date, kept both raw and as display
/// text.
/// </summary>
public class WapBudgetAllocationViewModel
{
    public string Name { get; set; }
    public int Amount { get; set; }
    public string ReceivedDateDisplay { get; set; }
    public DateTime? ReceivedDate { get; set; }
}

public class WapBudgetColumnViewModel
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int WapBudgetColumnType { get; set; }

}

public class WapBudgetCategoryViewModel
{
    public string Name { get; set; }
    public int WapBudgetCategoryType { get; set; }
    public List<WapBudgetItemRowViewModel> Items { get; set; }
}

/// <summary>
/// One budget line: the item's type, id and name, its answer cells, and its row total, with the
/// percentage and change as display strings.
/// </summary>
public class WapBudgetItemRowViewModel
{
    public int WapBudgetItemType { get; set; }
    public int WapBudgetItemId { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// The Other- members hold a row's user-entered text and index, plus that input's element id,
    /// validity, error reason and visibility.
    /// </summary>
    public string OtherText { get; set; }
    public int? OtherIndex { get; set; }
    public string OtherTextElementId { get; set; }
    public bool OtherTextIsValid { get; set; }
    public string OtherTextInvalidReason { get; set; }
    public bool OtherRowIsVisible { get; set; }
    public List<WapBudgetAnswerCellViewModel> Answers { get; set; }
    public string TotalElementId { get; set; }
    public string DoePercentageElementId { get; set; }
    public string TotalChangeElementId { get; set; }
    /// <summary>
    /// Total and CurrentBudgetAllocationTotal are raw ints, while DoePercentageDisplay and
    /// TotalChangeDisplay are already formatted text.
    /// </summary>
    public int Total { get; set; }
    public int CurrentBudgetAllocationTotal { get; set; }
    public string DoePercentageDisplay { get; set; }
    public string TotalChangeDisplay { get; set; }
    public int IndexWithinCategory { get; set; }
}

/// <summary>
/// One input cell. It carries its column's id and type and the same kinds of flags as
/// WapBudgetColumn, so it can be rendered and validated on its own.
/// </summary>
public class WapBudgetAnswerCellViewModel
{
    public int WapBudgetColumnId { get; set; }
    public int WapBudgetColumnType { get; set; }
    public string LabelText { get; set; }
    public string ElementId { get; set; }
    /// <summary>
    /// Answer and CurrentBudgetAllocationAnswer are nullable ints, so an empty cell is null rather
    /// than zero.
    /// </summary>
    public int? Answer { get; set; }
    public int? CurrentBudgetAllocationAnswer { get; set; }
    public bool IsValid { get; set; }
    public string InvalidReason { get; set; }
    public bool IsDisabled { get; set; }
    public bool AverageCostPerUnitRequiredIfDataIsPresent { get; set; }
    public bool IncludeInTotals { get; set; }
    public bool ShowFullBudgetTotal { get; set; }
}
