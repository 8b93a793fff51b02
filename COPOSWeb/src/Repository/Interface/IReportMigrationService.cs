/*
 * Copies content from one report into another. The content covers chosen parts and optional areas,
 * additional indicator answers, user permissions, initiatives, Module 3 tag names and WAP reports.
 * Every member takes the target id first and the source id second.
 */
using COPOSWeb.Repository.ViewModel.ReportMigration;

namespace COPOSWeb.Repository.Interface;

public interface IReportMigrationService
{
    public ReportMigrationViewModel GetReportMigrationViewModel(int reportId, Guid userLoginGuid);
    /// <summary>
    /// partIds selects which parts to copy. The three flags add the work plan, agency questionnaire
    /// and discretionary request. The bool result reports the outcome.
    /// </summary>
    public bool MigrateReportContent(int toReportId, int fromReportId, List<int> partIds, bool workPlan, bool agencyQuestionnaire, bool discretionaryRequest, User user);
    public void MigrateAdditionalIndicatorAnswers(int toReportId, int fromReportId, bool nonQuartlerySectionsOnly, Guid userLoginGuid);
    public void MigrateUserPermissions(int toReportId, int fromReportId, Guid userLoginGuid);
    public void MigrateInitiatives(int toReportId, int fromReportId, Guid userLoginGuid);
    public void MigrateModule3TagNames(int toReportId, int fromReportId, Guid userLoginGuid);
    /// <summary>
    /// Takes a User where the other migration steps take a login Guid.
    /// </summary>
    public bool MigrateWapReport(int toReportId, int fromReportId, User User);
}
