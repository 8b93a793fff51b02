/*
 * Sets up and runs the web app with NLog as the sole logging provider, a PostgreSQL-backed
 * COPOSWebContext, MVC with JSON number handling for the pages' inputs, cookie authentication and
 * scoped registrations for the service interfaces. After the build, it applies pending database
 * migrations inside a scope. It then assembles the pipeline in order: exception handling, static
 * files from the app's wwwroot and from the uploads folder, routing, and the conventional route
 * whose defaults land on the login page. The process then blocks in app.Run until shutdown.
 */
using Microsoft.AspNetCore.Authentication.Cookies;
using COPOSWeb.Filters;
using COPOSWeb.Logging;
using COPOSWeb.Repository;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service.AgencyMonitoringService;
using COPOSWeb.Repository.Service.AgencyQuestionnaireService;
using COPOSWeb.Repository.Service.AgencyDataWheelService;
using COPOSWeb.Repository.Service.AgencyService;
using COPOSWeb.Repository.Service.AgencyQuestionnaireInitializationService;
using COPOSWeb.Repository.Service.BannerMessageService;
using COPOSWeb.Repository.Service.BlastEmailService;
using COPOSWeb.Repository.Service.CfdaManagementService;
using COPOSWeb.Repository.Service.DailyScriptService;
using COPOSWeb.Repository.Service.AlertService;
using COPOSWeb.Repository.Service.BoardManagementService;
using COPOSWeb.Repository.Service.DiscretionaryRequestService;
using COPOSWeb.Repository.Service.DownloadReportsService;
using COPOSWeb.Repository.Service.CaresComparisonReportService;
using COPOSWeb.Repository.Service.ContentManagementService;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.Service.FeedBack;
using COPOSWeb.Repository.Service.HelpLinks;
using COPOSWeb.Repository.Service.KeyStaffManagementService;
using COPOSWeb.Repository.Service.DashboardService;
using COPOSWeb.Repository.Service.EmailService;
using COPOSWeb.Repository.Service.FeedBack;
using COPOSWeb.Repository.Service.HelpLinks;
using COPOSWeb.Repository.Service.NavigationService;
using COPOSWeb.Repository.Service.NewsAndNotesService;
using COPOSWeb.Repository.Service.InitiativeHighlightsService;
using COPOSWeb.Repository.Service.InitiativeManagementService;
using COPOSWeb.Repository.Service.OrganizationManagementService;
using COPOSWeb.Repository.Service.OsDocumentService;
using COPOSWeb.Repository.Service.OverrideService;
using COPOSWeb.Repository.Service.OsReportService;
using COPOSWeb.Repository.Service.OrganizationalStandardsManagementService;
using COPOSWeb.Repository.Service.BoardReportService;
using COPOSWeb.Repository.Service.PdfGeneratorService;
using COPOSWeb.Repository.Service.ProductionPlanService;
using COPOSWeb.Repository.Service.QualityControlInspectorService;
using COPOSWeb.Repository.Service.ReportGenerationService;
using COPOSWeb.Repository.Service.ReportIntegrityService;
using COPOSWeb.Repository.Service.ReportSectionService;
using COPOSWeb.Repository.Service.ReportService;
using COPOSWeb.Repository.Service.ReportSubmissionService;
using COPOSWeb.Repository.Service.ReportMigrationService;
using COPOSWeb.Repository.Service.SearchInitiativesService;
using COPOSWeb.Repository.Service.WorkPlanService;
using COPOSWeb.Repository.Service.UserManagementService;
using COPOSWeb.Repository.Service.SmartFormsExportService;
using COPOSWeb.Repository.Service.StandardComplianceStatusService;
using COPOSWeb.Repository.Service.TransactionLogService;
using COPOSWeb.Repository.Service.ViewLogsService;
using COPOSWeb.Repository.Service.XmlExportService;
using COPOSWeb.Repository.Service.UserLoginService;
using COPOSWeb.Repository.Service.SubContractorManagementService;
using COPOSWeb.Repository.Service.VehicleEquipmentManagementService;
using COPOSWeb.Repository.Service.WapBudgetSubmissionService;
using COPOSWeb.Repository.Service.WorkPlanAllocationService;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using NLog.Web;

var builder = WebApplication.CreateBuilder(args);

// Removes the default logging providers, so log output goes only through NLog, which the next line
// wires in.
builder.Logging.ClearProviders();
builder.Host.UseNLog();
// A service whose own dependency is not written yet fails only when a request asks for it.
builder.Host.UseDefaultServiceProvider(o => o.ValidateOnBuild = false);

// The schema comes from the migration's script, so there is no model snapshot to compare with.
builder.Services.AddDbContext<COPOSWebContext>(options => options
    .UseNpgsql(builder.Configuration.GetConnectionString("COPOSWebContext"))
    .ConfigureWarnings(w => w.Ignore(RelationalEventId.PendingModelChangesWarning)));

// The DTOs' plain string members may be empty or absent in a request, and their numbers come as
// the inputs' texts, as the pages send them.
builder.Services.AddControllersWithViews(options =>
{
    // Added to the global filters, so it runs around every controller action, API actions and
    // pages alike.
    options.Filters.Add<SetBaseUrlCookieActionFilter>();
    options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true;
}).AddJsonOptions(options =>
{
    // These converters handle int? and decimal? members, since they are JsonConverter<T?>. A
    // posted "1,250.50" becomes 1250.50 and "" becomes null, while non-nullable int and decimal
    // members keep the default handling. The converters apply only to JSON bodies, not to
    // [FromForm] binding.
    options.JsonSerializerOptions.Converters.Add(new FormNumberJsonConverter<decimal>());
    options.JsonSerializerOptions.Converters.Add(new FormNumberJsonConverter<int>());
});
// ServiceFilter(typeof(CustomAuthenticationFilter)) on the API actions resolves the filter from
// the container for each request, so the filter must stay registered or those actions throw when
// invoked.
builder.Services.AddScoped<CustomAuthenticationFilter>();
// The Admin pages answer Forbid() when there is no login token: that sends the browser to log in.
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(options => options.AccessDeniedPath = "/Public/Login");
// Registered as a singleton, so the single LoggerManager can also be resolved from the root
// provider for the exception handler below.
builder.Services.AddSingleton<ILog, LoggerManager>();

// Scoped registrations give each request one instance of each service, shared by everything that
// asks for it within that request. The request's COPOSWebContext, which AddDbContext also
// registers as scoped, is shared the same way.
builder.Services.AddScoped<IAgencyMonitoringService, AgencyMonitoringService>();
builder.Services.AddScoped<IAgencyDataWheelService, AgencyDataWheelService>();
builder.Services.AddScoped<IAgencyQuestionnaireService, AgencyQuestionnaireService>();
builder.Services.AddScoped<IAgencyService, AgencyService>();
builder.Services.AddScoped<IAlertService, AlertService>();
builder.Services.AddScoped<IBoardManagementService, BoardManagementService>();
builder.Services.AddScoped<IDiscretionaryRequestService, DiscretionaryRequestService>();
builder.Services.AddScoped<IDownloadReportsService, DownloadReportsService>();
builder.Services.AddScoped<ICaresComparisonReportService, CaresComparisonReportService>();
builder.Services.AddScoped<IContentManagementService, ContentManagementService>();
builder.Services.AddScoped<IEmailService, EmailService>();
builder.Services.AddScoped<IFeedBack, FeedBackService>();
builder.Services.AddScoped<IHelpLinks, HelpLinkService>();
builder.Services.AddScoped<IKeyStaffManagementService, KeyStaffManagementService>();
builder.Services.AddScoped<IDashboardService, DashboardService>();
builder.Services.AddScoped<IEmailService, EmailService>();
builder.Services.AddScoped<IFeedBack, FeedBackService>();
builder.Services.AddScoped<IHelpLinks, HelpLinkService>();
builder.Services.AddScoped<INavigationService, NavigationService>();
builder.Services.AddScoped<INewsAndNotesService, NewsAndNotesService>();
builder.Services.AddScoped<IInitiativeHighlightsService, InitiativeHighlightsService>();
builder.Services.AddScoped<IInitiativeManagementService, InitiativeManagementService>();
builder.Services.AddScoped<IOrganizationManagementService, OrganizationManagementService>();
builder.Services.AddScoped<IOsDocumentService, OsDocumentService>();
builder.Services.AddScoped<IOverrideService, OverrideService>();
builder.Services.AddScoped<IOsReportService, OsReportService>();
builder.Services.AddScoped<IOrganizationalStandardsManagementService, OrganizationalStandardsManagementService>();
builder.Services.AddScoped<IBoardReportService, BoardReportService>();
builder.Services.AddScoped<IPdfGeneratorService, PdfGeneratorService>();
builder.Services.AddScoped<IProductionPlanService, ProductionPlanService>();
builder.Services.AddScoped<IQualityControlInspectorService, QualityControlInspectorService>();
builder.Services.AddScoped<IReportGenerationService, ReportGenerationService>();
builder.Services.AddScoped<IReportIntegrityService, ReportIntegrityService>();
builder.Services.AddScoped<IReportSectionService, ReportSectionService>();
builder.Services.AddScoped<IReportService, ReportService>();
builder.Services.AddScoped<IReportSubmissionService, ReportSubmissionService>();
builder.Services.AddScoped<IReportMigrationService, ReportMigrationService>();
builder.Services.AddScoped<ISearchInitiativesService, SearchInitiativesService>();
builder.Services.AddScoped<IWorkPlanService, WorkPlanService>();
builder.Services.AddScoped<IUserManagementService, UserManagementService>();
builder.Services.AddScoped<ISmartFormsExportService, SmartFormsExportService>();
builder.Services.AddScoped<IStandardComplianceStatusService, StandardComplianceStatusService>();
builder.Services.AddScoped<ITransactionLogService, TransactionLogService>();
builder.Services.AddScoped<IViewLogsService, ViewLogsService>();
builder.Services.AddScoped<IXmlExportService, XmlExportService>();
builder.Services.AddScoped<IUserLoginService, UserLoginService>();
builder.Services.AddScoped<ISubContractorManagementService, SubContractorManagementService>();
builder.Services.AddScoped<IVehicleEquipmentManagementService, VehicleEquipmentManagementService>();
builder.Services.AddScoped<IWapBudgetSubmissionService, WapBudgetSubmissionService>();
builder.Services.AddScoped<IWorkPlanAllocationService, WorkPlanAllocationService>();
builder.Services.AddScoped<IAgencyQuestionnaireInitializationService, AgencyQuestionnaireInitializationService>();
builder.Services.AddScoped<IBannerMessageService, BannerMessageService>();
builder.Services.AddScoped<IBlastEmailService, BlastEmailService>();
builder.Services.AddScoped<ICfdaManagementService, CfdaManagementService>();
builder.Services.AddScoped<IDailyScriptService, DailyScriptService>();

// Nothing added to builder.Services after this line is seen by the app.
var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // The context is scoped, so a scope is created to resolve it at startup and disposed
    // afterwards. Migrate applies every migration not yet recorded in the database and throws on
    // failure, so the app does not start serving against an incomplete schema.
    scope.ServiceProvider.GetRequiredService<COPOSWebContext>().Database.Migrate();
}

// Registered before static files and routing, so whatever this extension adds runs ahead of them
// in the pipeline.
app.ConfigureExceptionHandler(app.Services.GetRequiredService<ILog>(), app.Environment);
// Serves the content root's wwwroot first; a request is tried against the uploads folder only when
// no file matches here.
app.UseStaticFiles();
// Uploads (agency logos) are written under DirectoryRoot/wwwroot, so that folder is served too.
var uploadsRoot = Path.GetFullPath(Path.Combine(app.Configuration.GetValue<string>("DirectoryRoot") ?? "", "wwwroot"));
// With DirectoryRoot unset, the path is "wwwroot" resolved against the working directory; for
// example, it becomes /srv/app/wwwroot when the app is started from /srv/app. PhysicalFileProvider
// throws if its root doesn't exist, so the folder is created up front, and CreateDirectory does
// nothing when the folder is already there.
Directory.CreateDirectory(uploadsRoot);
app.UseStaticFiles(new StaticFileOptions { FileProvider = new Microsoft.Extensions.FileProviders.PhysicalFileProvider(uploadsRoot) });
// The static file middleware above answers matching file paths before routing, so such a request
// never reaches a controller.
app.UseRouting();

// Conventional routing for the MVC pages: "/" goes to Public/Login and "/Public/Logout" to its own
// action. The API controllers keep their attribute routes under api/[controller] and are not
// matched by this pattern.
app.MapControllerRoute(
    name: "default",
    pattern: "{controller=Public}/{action=Login}/{id?}");

// Blocks until the host shuts down.
app.Run();

public partial class Program { }
