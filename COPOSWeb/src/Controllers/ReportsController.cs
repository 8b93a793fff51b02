/*
 * Gathers report administration endpoints for selection, submission, status, export downloads,
 * template upload, content migration and integrity review, and forwards each to one of seven
 * injected services. Most actions take the user's login GUID from the query or form and pass it
 * on. A few instead resolve the user through the base controller, which also receives the database
 * context. Actions whose service returns nothing reply with an empty 200, and download actions
 * stream a file that the service opens.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ReportsController(
        IReportService reportService,
        IReportSubmissionService reportSubmissionService,
        IXmlExportService xmlExportService,
        ISmartFormsExportService smartFormsExportService,
        IReportMigrationService reportMigrationService,
        IReportIntegrityService reportIntegrityService,
        ICaresComparisonReportService caresComparisonReportService,
        COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IReportService _reportService = reportService;
        private readonly IReportSubmissionService _reportSubmissionService = reportSubmissionService;
        private readonly IXmlExportService _xmlExportService = xmlExportService;
        private readonly ISmartFormsExportService _smartFormsExportService = smartFormsExportService;
        private readonly IReportMigrationService _reportMigrationService = reportMigrationService;
        private readonly IReportIntegrityService _reportIntegrityService = reportIntegrityService;
        private readonly ICaresComparisonReportService _caresComparisonReportService = caresComparisonReportService;

        /// <summary>
        /// This is a GET action, so agencyId and userLoginGuid come from the query string, and a
        /// missing agencyId binds as null.
        /// </summary>
        [HttpGet("GetReportSelectionViewModel")]
        public IActionResult GetReportSelectionViewModel(int? agencyId, Guid userLoginGuid) => Ok(_reportService.GetReportSelectionViewModel(agencyId, userLoginGuid));

        /// <summary>
        /// The service filter runs before the action, and the action identifies the user through
        /// the base controller rather than through a posted GUID.
        /// </summary>
        [HttpPost("SetSelectedReportId"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetSelectedReportId([FromBody] SetSelectedReportIdDTO setSelectedReportId)
        {
            // The work type is looked up before anything is written, so the cookie and the session
            // are only touched when the report has one.
            int? workTypeId = _reportService.GetWorkTypeId(setSelectedReportId.ReportId);
            if (workTypeId.HasValue)
            {
                // The cookie and the session entry carry the same work type: a report with work
                // type 4 stores "4" in the cookie and 4 in the session.
                SetCookie("selectedWorkTypeId", workTypeId.ToString());
                _reportService.SetSessionWorkTypeId(workTypeId.Value, GetLoggedInUserGuid().Value);
            }

            // The report cookie is written unconditionally, so for a report without a work type
            // the earlier selectedWorkTypeId cookie is left as it was.
            SetCookie("selectedReportId", setSelectedReportId.ReportId.ToString());
            return Ok();
        }

        [HttpGet("GetReportSubmissionViewModel")]
        public IActionResult GetReportSubmissionViewModel(int reportId, int? agencyId, Guid userLoginGuid) => Ok(_reportSubmissionService.GetReportSubmissionViewModel(reportId, agencyId, userLoginGuid));

        [HttpPost("SubmitReport")]
        public IActionResult SubmitReport([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid) => Ok(_reportSubmissionService.SubmitReport(reportId, agencyId, userLoginGuid));

        /// <summary>
        /// Like agencyId, quarter is optional and binds as null when it is absent from the query
        /// string.
        /// </summary>
        [HttpGet("GetReportStatusViewModel")]
        public IActionResult GetReportStatusViewModel(int reportId, int? agencyId, int? quarter, Guid userLoginGuid) => Ok(_reportSubmissionService.GetReportStatusViewModel(reportId, agencyId, quarter, userLoginGuid));

        [HttpPost("GetSectionModificationDates")]
        public IActionResult GetSectionModificationDates([FromForm] GetSectionModificationDatesDTO getSectionModificationDates, [FromForm] Guid userLoginGuid) => Ok(_reportService.GetSectionModificationDates(getSectionModificationDates, userLoginGuid));

        [HttpPost("GetEditReportDetailsViewModel")]
        public IActionResult GetEditReportDetailsViewModel([FromForm] Guid userLoginGuid) => Ok(_reportService.GetEditReportDetailsViewModel(userLoginGuid));

        /// <summary>
        /// Reads the report from a JSON body, unlike the form-bound actions, and attributes the
        /// save to the user resolved by the base controller.
        /// </summary>
        [HttpPost("SaveReport"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveReport([FromBody] ReportDTO report) => Ok(_reportService.SaveReport(report, GetLoggedInUser()));

        /// <summary>
        /// The toggle returns no result, so a caller must re-read the report to learn the new lock
        /// state.
        /// </summary>
        [HttpPost("ToggleReportAdminLock")]
        public IActionResult ToggleReportAdminLock([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            _reportService.ToggleReportAdminLock(reportId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// exportName and includeNotes are forwarded unchanged; the controller only fixes the
        /// response content type and the download name.
        /// </summary>
        [HttpPost("DownloadXmlExportZipFile")]
        public IActionResult DownloadXmlExportZipFile([FromForm] int reportId, [FromForm] string exportName, [FromForm] bool includeNotes, [FromForm] Guid userLoginGuid)
        {
            FileStream stream = _xmlExportService.DownloadXmlExportZipFile(reportId, exportName, includeNotes, userLoginGuid);
            // File takes ownership of the stream, and the framework disposes it after writing the
            // response, so the service must return it open.
            return File(stream, "application/zip", "xml.zip");
        }

        [HttpPost("GetSmartFormsViewModel")]
        public IActionResult GetSmartFormsViewModel([FromForm] int reportId, [FromForm] string templateFilename, [FromForm] Guid userLoginGuid) => Ok(_smartFormsExportService.GetSmartFormsViewModel(reportId, userLoginGuid));

        [HttpPost("DownloadSmartFormsExportZipFile")]
        public IActionResult DownloadSmartFormsExportZipFile([FromForm] int reportId, [FromForm] string templateFilename, [FromForm] Guid userLoginGuid)
        {
            FileStream stream = _smartFormsExportService.DownloadSmartFormsExportZipFile(reportId, templateFilename, userLoginGuid);
            return File(stream, "application/zip", "smartForms.zip");
        }

        /// <summary>
        /// Expects the template as a multipart upload, and only the first file in the form is read;
        /// indexing assumes at least one file was sent.
        /// </summary>
        [HttpPost("UploadSmartFormsTemplate")]
        public IActionResult UploadSmartFormsTemplate([FromForm] Guid userLoginGuid)
        {
            IFormFile file = Request.Form.Files[0];
            byte[] fileBytes;
            // The upload is buffered fully into memory, so the service receives a byte array plus
            // the client-supplied file name and has no stream to manage.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                file.CopyTo(memoryStream);
                fileBytes = memoryStream.ToArray();
            }

            return Ok(_smartFormsExportService.UploadSmartFormsTemplate(file.FileName, fileBytes, userLoginGuid));
        }

        [HttpPost("GetReportMigrationViewModel")]
        public IActionResult GetReportMigrationViewModel([FromForm] int reportId, [FromForm] Guid userLoginGuid) => Ok(_reportMigrationService.GetReportMigrationViewModel(reportId, userLoginGuid));

        /// <summary>
        /// Takes the acting user from the base controller instead of a posted GUID, as SaveReport
        /// does.
        /// </summary>
        [HttpPost("MigrateWapReport")]
        public IActionResult MigrateWapReport([FromForm] int toReportId, [FromForm] int fromReportId) => Ok(_reportMigrationService.MigrateWapReport(toReportId, fromReportId, GetLoggedInUser()));

        /// <summary>
        /// partIds arrives as repeated form fields and is converted to a list before the call; the
        /// three booleans pass through as separate flags.
        /// </summary>
        [HttpPost("MigrateReportContent")]
        public IActionResult MigrateReportContent([FromForm] int toReportId, [FromForm] int fromReportId, [FromForm] int[] partIds, [FromForm] bool workPlan, [FromForm] bool agencyQuestionnaire, [FromForm] bool discretionaryRequest) => Ok(_reportMigrationService.MigrateReportContent(toReportId, fromReportId, partIds.ToList(), workPlan, agencyQuestionnaire, discretionaryRequest, GetLoggedInUser()));

        /// <summary>
        /// Each migration action from here on takes the target report first and the source second,
        /// and passes them to the service in that order.
        /// </summary>
        [HttpPost("MigrateAdditionalIndicatorAnswers")]
        public IActionResult MigrateAdditionalIndicatorAnswers([FromForm] int toReportId, [FromForm] int fromReportId, [FromForm] bool nonQuarterlySectionsOnly, [FromForm] Guid userLoginGuid)
        {
            _reportMigrationService.MigrateAdditionalIndicatorAnswers(toReportId, fromReportId, nonQuarterlySectionsOnly, userLoginGuid);
            return Ok();
        }

        [HttpPost("MigrateUserPermissions")]
        public IActionResult MigrateUserPermissions([FromForm] int toReportId, [FromForm] int fromReportId, [FromForm] Guid userLoginGuid)
        {
            _reportMigrationService.MigrateUserPermissions(toReportId, fromReportId, userLoginGuid);
            return Ok();
        }

        [HttpPost("MigrateInitiatives")]
        public IActionResult MigrateInitiatives([FromForm] int toReportId, [FromForm] int fromReportId, [FromForm] Guid userLoginGuid)
        {
            _reportMigrationService.MigrateInitiatives(toReportId, fromReportId, userLoginGuid);
            return Ok();
        }

        [HttpPost("MigrateModule3TagNames")]
        public IActionResult MigrateModule3TagNames([FromForm] int toReportId, [FromForm] int fromReportId, [FromForm] Guid userLoginGuid)
        {
            _reportMigrationService.MigrateModule3TagNames(toReportId, fromReportId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// This action and the three that follow run a service update and reply with an empty 200,
        /// so a caller learns of failure only through an error response.
        /// </summary>
        [HttpPost("UpdateMilitaryStatusQuestions")]
        public IActionResult UpdateMilitaryStatusQuestions([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            _reportService.UpdateMilitaryStatusQuestions(reportId, userLoginGuid);
            return Ok();
        }

        [HttpPost("InsertNewUserAgreementDate")]
        public IActionResult InsertNewUserAgreementDate([FromForm] Guid userLoginGuid)
        {
            _reportService.InsertNewUserAgreementDate(userLoginGuid);
            return Ok();
        }

        [HttpPost("UpdateHelpLinks")]
        public IActionResult UpdateHelpLinks([FromForm] Guid userLoginGuid)
        {
            _reportService.UpdateHelpLinks(userLoginGuid);
            return Ok();
        }

        [HttpPost("InsertNewAdditionalIndicatorQuestions")]
        public IActionResult InsertNewAdditionalIndicatorQuestions([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            _reportService.InsertNewAdditionalIndicatorQuestions(reportId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// From here on, the integrity and CARES actions return whatever view model or save result
        /// their service produces, wrapped in a 200.
        /// </summary>
        [HttpPost("GetReportIntegrityViewModel")]
        public IActionResult GetReportIntegrityViewModel([FromForm] GetReportIntegrityDTO getReportIntegrity, [FromForm] Guid userLoginGuid) => Ok(_reportIntegrityService.GetReportIntegrityViewModel(getReportIntegrity, userLoginGuid));

        [HttpPost("UpdateStatusReportNote")]
        public IActionResult UpdateStatusReportNote([FromForm] UpdateStatusReportNoteDTO updateStatusReportNote, [FromForm] Guid userLoginGuid) => Ok(_reportIntegrityService.UpdateStatusReportNote(updateStatusReportNote, userLoginGuid));

        [HttpPost("GetCaresQuestionMappingViewModel")]
        public IActionResult GetCaresQuestionMappingViewModel([FromForm] int reportId, [FromForm] Guid userLoginGuid) => Ok(_caresComparisonReportService.GetCaresQuestionMappingViewModel(reportId, userLoginGuid));

        [HttpPost("SaveCaresQuestionMapping")]
        public IActionResult SaveCaresQuestionMapping([FromForm] SaveCaresQuestionMappingDTO saveCaresQuestionMapping, [FromForm] Guid userLoginGuid) => Ok(_caresComparisonReportService.SaveCaresQuestionMapping(saveCaresQuestionMapping, userLoginGuid));

        [HttpPost("DownloadCaresComparisonReportsArchive")]
        public IActionResult DownloadCaresComparisonReportsArchive([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            // No download name is passed to File, so unlike the other exports this response
            // carries no attachment file name.
            FileStream stream = _caresComparisonReportService.DownloadCaresComparisonReportsArchive(reportId, userLoginGuid);
            return File(stream, "application/zip");
        }
    }
}
