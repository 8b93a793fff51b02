/*
 * Shapes the FNPI progress report by section. Each reported question has enrolled, target and
 * achieving counts, with percentages and progress bar widths supplied already worked out.
 * Questions without reports are listed only by text.
 */
namespace COPOSWeb.Repository.ViewModel.FnpiProgressReport;

public class FnpiProgressReportViewModel
{
    public string? AgencyName { get; set; }
    public DateTime? ReportStartDate { get; set; }
    public DateTime? ReportEndDate { get; set; }
    public string? SubHeaderMessage { get; set; }
    public List<FnpiProgressReportSectionViewModel> Sections { get; set; }
}

public class FnpiProgressReportSectionViewModel
{
    public string? SectionName { get; set; }
    public List<FnpiProgressReportQuestionViewModel> Questions { get; set; }
    public List<string> NonReportedQuestions { get; set; }
}

public class FnpiProgressReportQuestionViewModel
{
    public string? QuestionText { get; set; }
    public int Enrolled { get; set; }
    public int Target { get; set; }
    public int Achieving { get; set; }
    /// <summary>
    /// Decimal has no infinity value, so TargetAccuracyInfinity marks that case apart from the
    /// number.
    /// </summary>
    public decimal TargetAccuracy { get; set; }
    public bool TargetAccuracyInfinity { get; set; }
    public int TargetAccuracyProgressBarWidth { get; set; }
    public decimal PercentAchieving { get; set; }
    public int PercentAchievingProgressBarWidth { get; set; }
}
