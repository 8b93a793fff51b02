/*
 * HTTP endpoints for discretionary requests: viewing, auto-saving, saving, submitting, processing,
 * denying, disposing and restoring them; attaching documents; and administering the question list
 * and a schema migration. Every action runs behind CustomAuthenticationFilter and takes the caller
 * from the utoken cookie through GetLoggedInUser. Actions on a single request first ask the
 * production plan service for that request's WAP budget view model and pass it to the
 * discretionary request service, so budget data comes from one service and request logic from the
 * other. Save, submit and process also call back into the production plan service around that
 * step.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using COPOSWeb.Repository.Service;
using COPOSWeb.Repository.ViewModel.DiscretionaryRequest;
using COPOSWeb.Repository.ViewModel.Dashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DiscretionaryRequestsController : CoposBaseController
    {
        /// <summary>
        /// Both services are injected because request handling depends on budget data from the
        /// production plan service. The context goes to the base class for the cookie user lookup.
        /// </summary>
        private readonly IDiscretionaryRequestService _discretionaryRequestService;
        private readonly IProductionPlanService _productionPlanService;
        public DiscretionaryRequestsController(IDiscretionaryRequestService discretionaryRequestService, IProductionPlanService productionPlanService, COPOSWebContext context) : base(context)
        {
            _discretionaryRequestService = discretionaryRequestService;
            _productionPlanService = productionPlanService;
        }

        [HttpPost("GetManageDiscretionaryRequestViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetManageDiscretionaryRequestViewModel([FromForm] int reportId, [FromForm] int? productionPlanId, [FromForm] int? agencyId)
        {
            var loggedInUser = GetLoggedInUser();
            return Ok(_discretionaryRequestService.GetManageDiscretionaryRequestViewModel(reportId, productionPlanId, agencyId, loggedInUser));
        }

        [HttpPost("GetDiscretionaryRequestDocumentsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetDiscretionaryRequestDocumentsViewModel([FromForm] int reportId, [FromForm] int? agencyId)
        {
            var loggedInUser = GetLoggedInUser();
            return Ok(_discretionaryRequestService.GetDiscretionaryRequestDocumentsViewModel(reportId, agencyId, loggedInUser));
        }

        [HttpPost("GetDiscretionaryRequestViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetDiscretionaryRequestViewModel([FromForm] int discretionaryRequestId, [FromForm] int reportId, [FromForm] int? productionPlanId)
        {
            var loggedInUser = GetLoggedInUser();
            // The budget view model is built first because the request service takes it as an
            // input.
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId, loggedInUser);
            return Ok(_discretionaryRequestService.GetDiscretionaryRequestViewModel(discretionaryRequestId, reportId, productionPlanId, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("AutoSaveDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult AutoSaveDiscretionaryRequest([FromForm] SaveDiscretionaryRequestDTO saveDiscretionaryRequest)
        {
            var loggedInUser = GetLoggedInUser();
            // The budget is fetched by the Id of the posted request, so the DTO must carry a
            // DiscretionaryRequest object. Unlike save and submit, no consolidation of other
            // answers happens first.
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(saveDiscretionaryRequest.DiscretionaryRequest.Id, loggedInUser);
            return Ok(_discretionaryRequestService.AutoSaveDiscretionaryRequest(saveDiscretionaryRequest, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("AddDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult AddDocument([FromForm] int discretionaryRequestId, [FromForm] int documentId)
        {
            var loggedInUser = GetLoggedInUser();
            // Adding and removing a document both pass the service a budget view model fetched for
            // the same request id.
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId, loggedInUser);
            return Ok(_discretionaryRequestService.AddDocument(discretionaryRequestId, documentId, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("RemoveDocument")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RemoveDocument([FromForm] int discretionaryRequestId, [FromForm] int documentId)
        {
            var loggedInUser = GetLoggedInUser();
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId, loggedInUser);
            return Ok(_discretionaryRequestService.RemoveDocument(discretionaryRequestId, documentId, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("SaveDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveDiscretionaryRequest([FromForm] SaveDiscretionaryRequestDTO saveDiscretionaryRequest)
        {
            // Consolidation runs before the budget view model is fetched, so the model is built
            // from the consolidated answers. It is skipped when the id is 0.
            if (saveDiscretionaryRequest.DiscretionaryRequest.Id != 0)
            {
                _productionPlanService.ConsolidateWapBudgetOtherAnswers(saveDiscretionaryRequest.DiscretionaryRequest.Id);
            }
            var loggedInUser = GetLoggedInUser();
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(saveDiscretionaryRequest.DiscretionaryRequest.Id, loggedInUser);
            // The user given to the service comes from a second GetLoggedInUser call, which reads
            // the cookie and looks the user up again.
            return Ok(_discretionaryRequestService.SaveDiscretionaryRequest(saveDiscretionaryRequest, wapBudgetViewModel, GetLoggedInUser()));
        }

        [HttpPost("SubmitDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SubmitDiscretionaryRequest([FromForm] int discretionaryRequestId)
        {
            // Same order as save: consolidate other answers, then build the budget model, then
            // submit.
            if (discretionaryRequestId != 0)
            {
                _productionPlanService.ConsolidateWapBudgetOtherAnswers(discretionaryRequestId);
            }
            var loggedInUser = GetLoggedInUser();
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(discretionaryRequestId, loggedInUser);
            return Ok(_discretionaryRequestService.SubmitDiscretionaryRequest(discretionaryRequestId, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("ProcessDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ProcessDiscretionaryRequest([FromForm] ProcessDiscretionaryRequestDTO processDiscretionaryRequest)
        {
            var loggedInUser = GetLoggedInUser();
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(processDiscretionaryRequest.DiscretionaryRequestId, loggedInUser);
            // The request is processed before ApplyProcessedDiscretionaryRequestAnswersToBudget
            // runs. The returned view model is therefore computed from the budget model fetched
            // before those answers were applied to the budget.
            var discretionaryRequestViewModel = _discretionaryRequestService.ProcessDiscretionaryRequest(processDiscretionaryRequest, wapBudgetViewModel, loggedInUser);
            _productionPlanService.ApplyProcessedDiscretionaryRequestAnswersToBudget(processDiscretionaryRequest.DiscretionaryRequestId);
            return Ok(discretionaryRequestViewModel);
        }

        [HttpPost("DenyDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DenyDiscretionaryRequest([FromForm] DenyDiscretionaryRequestDTO denyDiscretionaryRequest)
        {
            var loggedInUser = GetLoggedInUser();
            var wapBudgetViewModel = _productionPlanService.GetWapBudgetViewModelForDiscretionaryRequest(denyDiscretionaryRequest.DiscretionaryRequestId, loggedInUser);
            // Denial also takes the budget model but makes no follow-up budget call.
            return Ok(_discretionaryRequestService.DenyDiscretionaryRequest(denyDiscretionaryRequest, wapBudgetViewModel, loggedInUser));
        }

        [HttpPost("DisposeDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult DisposeDiscretionaryRequest([FromForm] int discretionaryRequestId)
        {
            // Dispose and restore return an empty 200, so the caller learns of failure only
            // through an exception.
            _discretionaryRequestService.DisposeDiscretionaryRequest(discretionaryRequestId, GetLoggedInUser());
            return Ok();
        }

        [HttpPost("RestoreDiscretionaryRequest")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult RestoreDiscretionaryRequest([FromForm] int discretionaryRequestId)
        {
            _discretionaryRequestService.RestoreDiscretionaryRequest(discretionaryRequestId, GetLoggedInUser());
            return Ok();
        }


        [HttpPost("GetReviewDiscretionaryRequestsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetReviewDiscretionaryRequestsViewModel([FromForm] int reportId, [FromForm] int? productionPlanId)
        {
            return Ok(_discretionaryRequestService.GetReviewDiscretionaryRequestsViewModel(reportId, productionPlanId, GetLoggedInUser()));
        }

        [HttpGet("GetManageDiscretionaryQuestionsViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetManageDiscretionaryQuestionsViewModel(int reportId)
        {
            // The only GET action here; reportId comes from the query string.
            return Ok(_discretionaryRequestService.GetManageDiscretionaryQuestionsViewModel(reportId, GetLoggedInUser()));
        }

        [HttpPost("SaveDiscretionaryRequestQuestion")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveDiscretionaryRequestQuestion([FromForm] DiscretionaryRequestQuestionDTO discretionaryRequestQuestion)
        {
            return Ok(_discretionaryRequestService.SaveDiscretionaryRequestQuestion(discretionaryRequestQuestion, GetLoggedInUser()));
        }

        [HttpPost("SetDiscretionaryRequestQuestionDisposed")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetDiscretionaryRequestQuestionDisposed([FromForm] int discretionaryRequestQuestionId, [FromForm] bool disposed)
        {
            // The disposed value is passed through unchanged, so this one endpoint both sets and
            // clears the state.
            return Ok(_discretionaryRequestService.SetDiscretionaryRequestQuestionDisposed(discretionaryRequestQuestionId, disposed, GetLoggedInUser()));
        }

        [HttpPost("MoveDiscretionaryRequestQuestion")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult MoveDiscretionaryRequestQuestion([FromForm] int discretionaryRequestQuestionId, [FromForm] bool up)
        {
            // Direction here is a boolean rather than the direction string used by the content
            // management move actions; its meaning is left to the service.
            return Ok(_discretionaryRequestService.MoveDiscretionaryRequestQuestion(discretionaryRequestQuestionId, up, GetLoggedInUser()));
        }

        [HttpPost("InsertQuestionnaireDiscretionaryRequests")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult InsertQuestionnaireDiscretionaryRequests([FromForm] int reportId)
        {
            return Ok(_discretionaryRequestService.InsertQuestionnaireDiscretionaryRequests(reportId, GetLoggedInUser()));
        }

        [HttpPost("MigrateToNewDiscretionaryRequestSchema")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult MigrateToNewDiscretionaryRequestSchema()
        {
            // Takes nothing but the cookie user; what the migration covers and whether it can be
            // repeated are decided by the service.
            return Ok(_discretionaryRequestService.MigrateToNewDiscretionaryRequestSchema(GetLoggedInUser()));
        }
    }
}
