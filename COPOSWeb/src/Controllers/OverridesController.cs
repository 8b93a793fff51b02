/*
 * Provides a thin API over IOverrideService for the override workflow on a report. On the agency
 * side it covers starting, justifying, discarding, submitting and reverting an override. On the
 * review side it covers approving, sending back with itemized send-back entries and notes, and
 * returning the override to the agency. Unlike the other controllers here, agencyId is passed to
 * the service possibly null, so resolving a missing agency is left to the service. Most actions
 * bind form fields rather than JSON and pass the login GUID with the null-forgiving operator,
 * which only silences the compiler; .Value still throws if no GUID is present.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Putting the filter on the class applies it to every action below, including the file
    /// download.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [ServiceFilter(typeof(CustomAuthenticationFilter))]
    public class OverridesController(IOverrideService overrideService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IOverrideService _overrideService = overrideService;

        /// <summary>
        /// This read is a POST with form fields; forSysAdminView is forwarded unchanged to the
        /// service.
        /// </summary>
        [HttpPost("GetOverrideViewModel")]
        public IActionResult GetOverrideViewModel([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] bool forSysAdminView) =>
            Ok(_overrideService.GetOverrideViewModel(agencyId, reportId, forSysAdminView, GetLoggedInUserGuid()!.Value));

        [HttpPost("StartOverride")]
        public IActionResult StartOverride([FromForm] int? agencyId, [FromForm] int reportId) => Ok(_overrideService.StartOverride(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("DiscardOverride")]
        public IActionResult DiscardOverride([FromForm] int? agencyId, [FromForm] int reportId) => Ok(_overrideService.DiscardOverride(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("SubmitOverride")]
        public IActionResult SubmitOverride([FromForm] int? agencyId, [FromForm] int reportId) => Ok(_overrideService.SubmitOverride(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("SubmitOverrideToExecutiveDirector")]
        public IActionResult SubmitOverrideToExecutiveDirector([FromForm] int? agencyId, [FromForm] int reportId) =>
            Ok(_overrideService.SubmitOverrideToExecutiveDirector(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("SaveOverrideJustification")]
        public IActionResult SaveOverrideJustification([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] string justification)
        {
            // The action answers with an empty 200, so nothing the service might produce reaches
            // the caller.
            _overrideService.SaveOverrideJustification(agencyId, reportId, justification, GetLoggedInUserGuid()!.Value);
            return Ok();
        }

        /// <summary>
        /// Model binding fills the list from indexed form field names such as
        /// revertOverrideChangeDTOs[0].SomeProperty; with no matching fields the list binds empty.
        /// </summary>
        [HttpPost("RevertChanges")]
        public IActionResult RevertChanges([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] List<RevertOverrideChangeDTO> revertOverrideChangeDTOs) =>
            Ok(_overrideService.RevertChanges(agencyId, reportId, revertOverrideChangeDTOs, GetLoggedInUserGuid()!.Value));

        [HttpPost("GetReviewOverrideViewModel")]
        public IActionResult GetReviewOverrideViewModel([FromForm] int? agencyId, [FromForm] int reportId) =>
            Ok(_overrideService.GetReviewOverrideViewModel(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("ApproveOverride")]
        public IActionResult ApproveOverride([FromForm] ApproveOverrideDTO approveOverride) => Ok(_overrideService.ApproveOverride(approveOverride, GetLoggedInUserGuid()!.Value));

        [HttpPost("SendBackOverride")]
        public IActionResult SendBackOverride([FromForm] SendBackOverrideDTO sendBackOverride) => Ok(_overrideService.SendBackOverride(sendBackOverride, GetLoggedInUserGuid()!.Value));

        [HttpPost("GetApprovedOverridesViewModel")]
        public IActionResult GetApprovedOverridesViewModel([FromForm] int? agencyId, [FromForm] int reportId) =>
            Ok(_overrideService.GetApprovedOverridesViewModel(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        [HttpPost("SaveSendBackJustification")]
        public IActionResult SaveSendBackJustification([FromForm] int? agencyId, [FromForm] int reportId, [FromForm] string justification)
        {
            // As with the override justification, the response is an empty 200.
            _overrideService.SaveSendBackJustification(agencyId, reportId, justification, GetLoggedInUserGuid()!.Value);
            return Ok();
        }

        /// <summary>
        /// Wraps the service's return in an object, so the JSON body is {"message": ...} rather
        /// than the bare value.
        /// </summary>
        [HttpPost("AddSendBackItem")]
        public IActionResult AddSendBackItem([FromForm] AddSendBackItemDTO addSendBackItem) => Ok(new { message = _overrideService.AddSendBackItem(addSendBackItem, GetLoggedInUserGuid()!.Value) });

        [HttpPost("RemoveSendBackItem")]
        public IActionResult RemoveSendBackItem([FromForm] RemoveSendBackItemDTO removeSendBackItem) => Ok(_overrideService.RemoveSendBackItem(removeSendBackItem, GetLoggedInUserGuid()!.Value));

        /// <summary>
        /// Wraps the result in an object so the client reads it from the melbenexNote property.
        /// </summary>
        [HttpPost("SaveSendBackItemMelbenexNote")]
        public IActionResult SaveSendBackItemMelbenexNote([FromForm] SaveSendBackItemMelbenexNoteDTO saveSendBackItemMelbenexNote) =>
            Ok(new { melbenexNote = _overrideService.SaveSendBackItemMelbenexNote(saveSendBackItemMelbenexNote, GetLoggedInUserGuid()!.Value) });

        /// <summary>
        /// Agency and report are forwarded unchanged, and the service's result is returned as is.
        /// </summary>
        [HttpPost("SendToAgencyForReview")]
        public IActionResult SendToAgencyForReview([FromForm] int? agencyId, [FromForm] int reportId) => Ok(_overrideService.SendToAgencyForReview(agencyId, reportId, GetLoggedInUserGuid()!.Value));

        /// <summary>
        /// A GET that takes only reportId from the query, with no agency. The service's bytes are
        /// sent as an xlsx file that always downloads as SendBackReport.xlsx, whatever the report.
        /// </summary>
        [HttpGet("DownloadSendBackReport")]
        public IActionResult DownloadSendBackReport([FromQuery] int reportId) =>
            File(_overrideService.DownloadSendBackReport(reportId, GetLoggedInUserGuid()!.Value), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "SendBackReport.xlsx");

        [HttpPost("EmailSendBackReport")]
        public IActionResult EmailSendBackReport([FromForm] int reportId)
        {
            // Like the download, this takes no agency and answers with an empty 200.
            _overrideService.EmailSendBackReport(reportId, GetLoggedInUserGuid()!.Value);
            return Ok();
        }
    }
}
