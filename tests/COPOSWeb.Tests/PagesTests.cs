/*
 * Checks over HTTP that each listed address answers 200 OK and that its body holds a marker
 * string. Each InlineData row runs as its own test case against one shared CoposFactory host. A
 * case asks that host for a client, requests the address, reads the whole body as text, and checks
 * the status before the content.
 */
using System.Net;

namespace COPOSWeb.Tests;

/// <summary>
/// xUnit builds one CoposFactory for the whole class and hands that same instance to every row, so
/// the host starts once for all the cases rather than once per address.
/// </summary>
public class PagesTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public PagesTests(CoposFactory factory)
    {
        _factory = factory;
    }

    // Each page opens through its controller with its own content (the component views' too); the root
    // is the login page; the libraries from npm are served where the pages link them.
    [Theory]
    [InlineData("/", "keystoneLoginLearnMoreLink")]
    [InlineData("/Public/Login", "Enter your Keystone Login username and password")]
    [InlineData("/Public/Logout", "You have been logged out of the system")]
    [InlineData("/Auth/WorkPlanStatus", "workPlanStatusContainer")]
    [InlineData("/Auth/CommunityActionPlan", "workPlanSendBackComments")]
    [InlineData("/Auth/WapBudgetEntry", "wapBudgetTable")]
    [InlineData("/Auth/ManageDiscretionaryRequests", "discretionaryRequestWapBudget")]
    [InlineData("/Auth/DiscretionaryRequestInstructions", "<h1>Discretionary Request Instructions</h1>")]
    [InlineData("/Auth/VehicleEquipmentManagement", "EquipmentPanel")]
    [InlineData("/Auth/BoardAndKeyStaffManagement", "boardVacancyHistory")]
    [InlineData("/Auth/QualityControlInspectors", "QciContainer")]
    [InlineData("/Auth/AgencyQuestionnaire", "aqSections")]
    [InlineData("/Auth/AgencyInformationHelp", "<h1>Agency Information</h1>")]
    [InlineData("/Auth/WAPQuestionnaireInstructions", "WAP Annual Questionnaire Instructions")]
    [InlineData("/Auth/StatusReport", "reportIntegrityContainer")]
    [InlineData("/Auth/Terms", "termsUserName")]
    [InlineData("/Auth/SelectReportingPeriod", "bookmarkContainer")]
    [InlineData("/Auth/Dashboard", "masqueradeContainer")]
    [InlineData("/Public/RequestSystemAccess", "requestForm")]
    [InlineData("/Auth/Budget", "budgetReportYear")]
    [InlineData("/Auth/EnrollmentGoals", "goalsReportYear")]
    [InlineData("/Auth/Subcontractors", "subContractorsTable")]
    [InlineData("/Auth/ReportSection", "btnSaveLivingWageDefinition")]
    [InlineData("/Auth/ReportSubmission", "tbodySectionModificationDates")]
    [InlineData("/Auth/DownloadReports", "downloadReportsMenus")]
    [InlineData("/Auth/AgencyDataWheel", "btnDownloadDataWheel")]
    [InlineData("/Home/Error", "Request ID")]
    [InlineData("/Admin/HelpManagement", "helpManagementContainer")]
    [InlineData("/Admin/AutoCompleteManagement", "tbodyAutoCompletes")]
    [InlineData("/Admin/YearToYearManagement", "tbodyYearToYearMaps")]
    [InlineData("/Admin/ReviewAgencyDiscretionaryRequests", "divDiscretionaryRequests")]
    [InlineData("/Admin/ReviewAgencyWorkPlans", "divWorkPlans")]
    [InlineData("/Admin/WorkPlanAllocationManagement", "WorkPlanAllocation/GetWorkPlanAllocationManagementViewModel")]
    [InlineData("/Admin/ActiveUsers", "tbodyActiveUsers")]
    [InlineData("/Admin/RiskLevelManagement", "reportYear")]
    [InlineData("/Admin/MonitoringLetterParagraphs", "btnInsert")]
    [InlineData("/Admin/ContentManagement", "chkMatrixOnly")]
    [InlineData("/Admin/ValidationRuleManagement", "ddlSections")]
    [InlineData("/Admin/ValidationWarningManagement", "ddlSections")]
    [InlineData("/Admin/EditReportDetailS", "tbodyReports")]
    [InlineData("/Admin/MigrateReportContent", "reportName")]
    [InlineData("/Admin/WorkPlanContentManagement", "id=\"questions\"")]
    [InlineData("/Admin/ManageDiscretionaryQuestions", "tbodyDisposedQuestions")]
    [InlineData("/Admin/InitiativeHighlights", "partnerTotals")]
    [InlineData("/Admin/InitiativeDashboard", "byDurationAndYear")]
    [InlineData("/Admin/BannerMessageManagement", "tbodyBannerMessages")]
    [InlineData("/Admin/EmailAllUsers", "tbodyRecipientTypes")]
    [InlineData("/Admin/AdminEmailListing", "tbodyAdminEmailUsers")]
    [InlineData("/Admin/CfdaManagement", "tbodyCfdas")]
    [InlineData("/Admin/Scripts", "InsertAgencyQuestionnaireQuestions")]
    [InlineData("/Admin/DailyScriptsTest", "btnQciEndDateNotification")]
    [InlineData("/Auth/OrganizationManagement", "orgCounties")]
    [InlineData("/Auth/UserManagement", "umPendingUsers")]
    [InlineData("/Auth/InitiativeManagement", "imDisposedInitiatives")]
    [InlineData("/Auth/SearchInitiatives", "siResults")]
    [InlineData("/Admin/AgencyMonitoringDashboard", "monitoringDashboard")]
    [InlineData("/Admin/AgencyMonitoring", "amLetterText")]
    [InlineData("/Auth/OrganizationalStandards", "osHistoryByDate")]
    [InlineData("/Admin/OrganizationalStandardsManagement", "btnSaveStandard")]
    [InlineData("/Admin/ManageDocumentationTypes", "btnAddDocumentationType")]
    [InlineData("/Admin/ManageStandardDocumentationTypes", "sdtValidationType")]
    [InlineData("/Admin/OsTransactionLog", "ostTransactions")]
    [InlineData("/Admin/ReviewOverrides", "tblChanges")]
    [InlineData("/Admin/ReviewApprovedOverrides", "agencySelect")]
    [InlineData("/Auth/ReportOverride", "btnStart")]
    [InlineData("/lib/jquery.min.js", "jQuery")]
    [InlineData("/js/moment.js", "moment")]
    public async Task PageOpensWithItsContent(string url, string content)
    {
        // Each case gets a fresh client. GetAsync does not throw on an error status, so a failing
        // page reaches the status assertion below with its body already read.
        var response = await _factory.CreateClient().GetAsync(url);
        var body = await response.Content.ReadAsStringAsync();

        // The status is checked first so that an error page that still happens to contain the
        // marker fails on its code instead of passing on its content.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // This is a plain substring search over the raw response text. That is why a marker can be
        // an element id, a heading with its tags, a quoted attribute or a word inside a served
        // script file.
        Assert.Contains(content, body);
    }
}
