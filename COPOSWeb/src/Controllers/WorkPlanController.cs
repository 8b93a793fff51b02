/*
 * Exposes the work plan operations as a form-posted Web API. Every action is an HTTP POST that
 * binds its arguments from form fields, hands them unchanged to the injected IWorkPlanService, and
 * returns the outcome with Ok as a 200 response. The controller keeps no state beyond that one
 * service reference and does no validation, branching or error handling of its own. Any rule about
 * which report, agency or user may act must therefore live in the service. Each request carries
 * the caller's userLoginGuid, which is always forwarded as the last argument of the matching
 * service call. Exceptions thrown by the service are not caught here and pass on to the ASP.NET
 * Core pipeline.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using COPOSWeb.Models;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.DTO;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The [controller] token resolves to WorkPlan, so each action is reached at api/WorkPlan/ plus
    /// the name in its HttpPost, e.g. POST api/WorkPlan/SaveBudget; ApiController makes a request
    /// with invalid model state get a 400 before the action body runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class WorkPlanController : ControllerBase
    {
        /// <summary>
        /// The only dependency, and every action uses it, so a test can drive the whole controller
        /// by supplying its own IWorkPlanService.
        /// </summary>
        private readonly IWorkPlanService _workPlanService;

        /// <summary>
        /// The ASP.NET Core container supplies the service when it builds the controller for a
        /// request; the constructor just stores it.
        /// </summary>
        public WorkPlanController(IWorkPlanService workPlanService)
        {
            _workPlanService = workPlanService;
        }

        /// <summary>
        /// agencyId is int?, so a form that omits it reaches the service as null, not 0; the other
        /// Get...ViewModel actions with an optional agency use the same pattern, while the comment,
        /// send-back and process actions declare it as a plain int.
        /// </summary>
        [HttpPost("GetCommunityActionPlanViewModel")]
        public IActionResult GetCommunityActionPlanViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {
            // The service result is returned as is, with no mapping or null check, so whatever the
            // service returns becomes the response body.
            var result = _workPlanService.GetCommunityActionPlanViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// The DTO is bound property by property from the same form post as userLoginGuid, so the
        /// client's field names must match the DTO's property names.
        /// </summary>
        [HttpPost("UpdateCommunityActionPlanAnswer")]
        public IActionResult UpdateCommunityActionPlanAnswer([FromForm] UpdateCommunityActionPlanAnswerDTO updateCommunityActionPlanAnswer, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.UpdateCommunityActionPlanAnswer(updateCommunityActionPlanAnswer, userLoginGuid);
            return Ok(result);
        }


        /// <summary>
        /// Same form shape as UpdateCommunityActionPlanAnswer, one DTO plus the user; only the
        /// service method that receives them differs.
        /// </summary>
        [HttpPost("UpdateCommunityActionPlanQuestionAnswer")]
        public IActionResult UpdateCommunityActionPlanQuestionAnswer([FromForm] UpdateCommunityActionPlanQuestionAnswerDTO updateCommunityActionPlanQuestionAnswer, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.UpdateCommunityActionPlanQuestionAnswer(updateCommunityActionPlanQuestionAnswer, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Takes the same reportId, optional agencyId and user fields as the community action plan
        /// view, so a client can load each work plan section with identical form data.
        /// </summary>
        [HttpPost("GetBudgetViewModel")]
        public IActionResult GetBudgetViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.GetBudgetViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// A single budget item edit; whatever the service returns for the update is sent back as
        /// the body.
        /// </summary>
        [HttpPost("UpdateBudgetItem")]
        public IActionResult UpdateBudgetItem([FromForm] UpdateBudgetItemDTO updateBudgetItem, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.UpdateBudgetItem(updateBudgetItem, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Unlike the other section views, enrollment goals receive their selectors inside a DTO,
        /// not as separate reportId and agencyId fields.
        /// </summary>
        [HttpPost("GetEnrollmentGoalsViewModel")]
        public IActionResult GetEnrollmentGoalsViewModel([FromForm] GetEnrollmentGoalsDTO getEnrollmentGoals, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.GetEnrollmentGoalsViewModel(getEnrollmentGoals, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Follows the same pattern as the budget item update: one DTO plus the user, and the
        /// service result is echoed back.
        /// </summary>
        [HttpPost("UpdateEnrollmentGoal")]
        public IActionResult UpdateEnrollmentGoal([FromForm] UpdateEnrollmentGoalDTO updateEnrollmentGoal, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.UpdateEnrollmentGoal(updateEnrollmentGoal, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Subcontractor view with the usual reportId, nullable agencyId and user.
        /// </summary>
        [HttpPost("GetSubContractorsViewModel")]
        public IActionResult GetSubContractorsViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.GetSubContractorsViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Amount edit for one subcontractor, carried in its DTO.
        /// </summary>
        [HttpPost("UpdateSubContractorAmount")]
        public IActionResult UpdateSubContractorAmount([FromForm] UpdateSubContractorAmountDTO updateSubContractorAmount, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.UpdateSubContractorAmount(updateSubContractorAmount, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// The four Save... actions post only reportId and the user, with no agencyId, so any
        /// agency scoping has to come from the service.
        /// </summary>
        [HttpPost("SaveCommunityActionPlan")]
        public IActionResult SaveCommunityActionPlan([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.SaveCommunityActionPlan(reportId, userLoginGuid);
            return Ok(result);

        }

        [HttpPost("SaveBudget")]
        public IActionResult SaveBudget([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.SaveBudget(reportId, userLoginGuid);
            return Ok(result);

        }

        [HttpPost("SaveEnrollmentGoals")]
        public IActionResult SaveEnrollmentGoals([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.SaveEnrollmentGoals(reportId, userLoginGuid);
            return Ok(result);

        }

        [HttpPost("SaveSubContractors")]
        public IActionResult SaveSubContractors([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.SaveSubContractors(reportId, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// The status view takes the same optional agency as the section views.
        /// </summary>
        [HttpPost("GetWorkPlanStatusViewModel")]
        public IActionResult GetWorkPlanStatusViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.GetWorkPlanStatusViewModel(reportId, agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Like the Save... actions, it posts only reportId and the user.
        /// </summary>
        [HttpPost("SubmitWorkPlan")]
        public IActionResult SubmitWorkPlan([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {

            // No service result is sent: Ok() returns 200 with an empty body, so a client can tell
            // success only from the status code, and a service exception shows up as an error
            // status.
            _workPlanService.SubmitWorkPlan(reportId, userLoginGuid);
            return Ok();
        }

        /// <summary>
        /// comments arrives as a raw form string and allSectionsSentBack as a bool; both go to the
        /// service unchanged, and the three Add...Comments actions below share this exact
        /// signature, differing only in the service method called.
        /// </summary>
        [HttpPost("AddCommunityActionPlanComments")]
        public IActionResult AddCommunityActionPlanComments([FromForm] int reportId, [FromForm] int agencyId, [FromForm] string comments, [FromForm] bool allSectionsSentBack, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.AddCommunityActionPlanComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Budget section counterpart of the comment action above.
        /// </summary>
        [HttpPost("AddBudgetComments")]
        public IActionResult AddBudgetComments([FromForm] int reportId, [FromForm] int agencyId, [FromForm] string comments, [FromForm] bool allSectionsSentBack, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.AddBudgetComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Enrollment goals counterpart; agencyId is a required int here, so a missing field binds
        /// as 0, not null.
        /// </summary>
        [HttpPost("AddEnrollmentGoalsComments")]
        public IActionResult AddEnrollmentGoalsComments([FromForm] int reportId, [FromForm] int agencyId, [FromForm] string comments, [FromForm] bool allSectionsSentBack, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.AddEnrollmentGoalsComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Subcontractors counterpart, the last of the four comment actions.
        /// </summary>
        [HttpPost("AddSubContractorsComments")]
        public IActionResult AddSubContractorsComments([FromForm] int reportId, [FromForm] int agencyId, [FromForm] string comments, [FromForm] bool allSectionsSentBack, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.AddSubContractorsComments(reportId, agencyId, comments, allSectionsSentBack, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// SendBack and Process both take agencyId as a plain int, so an omitted field binds as 0
        /// instead of failing binding.
        /// </summary>
        [HttpPost("SendBackWorkPlan")]
        public IActionResult SendBackWorkPlan([FromForm] int reportId, [FromForm] int agencyId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.SendBackWorkPlan(reportId, agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Same form shape as SendBackWorkPlan; only the service operation differs.
        /// </summary>
        [HttpPost("ProcessWorkPlan")]
        public IActionResult ProcessWorkPlan([FromForm] int reportId, [FromForm] int agencyId, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.ProcessWorkPlan(reportId, agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Takes no agency selector at all, only the report and the user, unlike the single-agency
        /// review views below.
        /// </summary>
        [HttpPost("GetReviewAgencyWorkPlansViewModel")]
        public IActionResult GetReviewAgencyWorkPlansViewModel([FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.GetReviewAgencyWorkPlansViewModel(reportId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// agencyId is optional here, as in the section views.
        /// </summary>
        [HttpPost("GetReviewWorkPlanSendBacksViewModel")]
        public IActionResult GetReviewWorkPlanSendBacksViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.GetReviewWorkPlanSendBacksViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Same reportId, nullable agencyId and user triple as the section views.
        /// </summary>
        [HttpPost("GetFullWorkPlanViewModel")]
        public IActionResult GetFullWorkPlanViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.GetFullWorkPlanViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// The question's data arrives in one DTO; this action only forwards it.
        /// </summary>
        [HttpPost("SaveCommunityActionPlanQuestion")]
        public IActionResult SaveCommunityActionPlanQuestion([FromForm] SaveCommunityActionPlanQuestionDTO saveQuestion, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.SaveCommunityActionPlanQuestion(saveQuestion, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Delete and the two move actions identify a question by questionId alone; no report or
        /// agency is posted with it.
        /// </summary>
        [HttpPost("DeleteCommmunityActionPlanQuestion")]
        public IActionResult DeleteCommmunityActionPlanQuestion([FromForm] int questionId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.DeleteCommmunityActionPlanQuestion(questionId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Up and Down are separate endpoints that differ only in the service method called; this
        /// layer does no check on the question's position.
        /// </summary>
        [HttpPost("MoveCommunityActionPlanQuestionUp")]
        public IActionResult MoveCommunityActionPlanQuestionUp([FromForm] int questionId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.MoveCommunityActionPlanQuestionUp(questionId, userLoginGuid);
            return Ok(result);
        }

        [HttpPost("MoveCommunityActionPlanQuestionDown")]
        public IActionResult MoveCommunityActionPlanQuestionDown([FromForm] int questionId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.MoveCommunityActionPlanQuestionDown(questionId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Document list view with the usual optional agency.
        /// </summary>
        [HttpPost("GetCommunityActionPlanDocumentsViewModel")]
        public IActionResult GetCommunityActionPlanDocumentsViewModel([FromForm] int reportId, [FromForm] int? agencyId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.GetCommunityActionPlanDocumentsViewModel(reportId,agencyId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Add and Remove both need a documentId and the reportId it is linked to or unlinked from,
        /// both required ints.
        /// </summary>
        [HttpPost("AddCommunityActionPlanDocument")]
        public IActionResult AddCommunityActionPlanDocument([FromForm] int documentId, [FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.AddCommunityActionPlanDocument(documentId, reportId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Mirror of AddCommunityActionPlanDocument with the same two ids.
        /// </summary>
        [HttpPost("RemoveCommunityActionPlanDocument")]
        public IActionResult RemoveCommunityActionPlanDocument([FromForm] int documentId, [FromForm] int reportId, [FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.RemoveCommunityActionPlanDocument(documentId, reportId, userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// This action and the character limit update take no report, agency or item id, only the
        /// user, so they act on whatever the service selects, not on a record the client chooses.
        /// </summary>
        [HttpPost("InsertNewWorkPlanBudgetItems")]
        public IActionResult InsertNewWorkPlanBudgetItems([FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.InsertNewWorkPlanBudgetItems(userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// Like the budget item insert, only the user is posted.
        /// </summary>
        [HttpPost("UpdateCommunityActionPlanCharacterLimits")]
        public IActionResult UpdateCommunityActionPlanCharacterLimits([FromForm] Guid userLoginGuid)
        {
            var result = _workPlanService.UpdateCommunityActionPlanCharacterLimits(userLoginGuid);
            return Ok(result);
        }

        /// <summary>
        /// The ESA budget view takes its selectors in a DTO, like the enrollment goals view.
        /// </summary>
        [HttpPost("GetEsaBudgetViewModel")]
        public IActionResult GetEsaBudgetViewModel([FromForm] GetEsaBudgetDTO getEsaBudget, [FromForm] Guid userLoginGuid)
        {

            var result = _workPlanService.GetEsaBudgetViewModel(getEsaBudget, userLoginGuid);
            return Ok(result);

        }

        /// <summary>
        /// Takes only the user, like the two bulk actions above; the service call runs
        /// synchronously within the request, and its result becomes the body.
        /// </summary>
        [HttpPost("FixWorkPlanSubmissions")]
        public  IActionResult FixWorkPlanSubmissions([FromForm] Guid userLoginGuid)
        {

            var result =  _workPlanService.FixWorkPlanSubmissions(userLoginGuid);
            return Ok(result);

        }

    }
}
