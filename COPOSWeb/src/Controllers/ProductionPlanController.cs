/*
 * Exposes an API over IProductionPlanService for WAP production plan budgets. Each action loads
 * the logged-in User and resolves the agency with GetSelectedAgencyIdOrLoggedInUserAgencyId. Only
 * GetWapBudgetViewModel accepts an explicit agency, and it honours it only for a system
 * administrator. The info and item saves route to the regular or the discretionary service method
 * according to the DTO's ForDiscretionaryBudget flag. Submission turns a false service result into
 * 400, and the review model is limited to administrators and aggregate read-only users. Every
 * action carries CustomAuthenticationFilter.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// The WAP production plan budget of the selected agency (the user's own, or the one a system
    /// administrator has selected): entry, submission, review, send-back and processing.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ProductionPlanController : CoposBaseController
    {
        private readonly IProductionPlanService _productionPlanService;

        public ProductionPlanController(IProductionPlanService productionPlanService, COPOSWebContext context) : base(context)
        {
            _productionPlanService = productionPlanService;
        }

        [HttpGet("GetWapBudgetViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetWapBudgetViewModel(int productionPlanId, int? agencyId, int? discretionaryRequestId)
        {
            var loggedInUser = GetLoggedInUser();
            // For example, an administrator passing agencyId=5 gets agency 5. A non-administrator
            // passing 5, or anyone passing nothing, gets the selected agency or their own.
            int budgetAgencyId = agencyId != null && loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) ? agencyId.Value : GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser);
            return Ok(_productionPlanService.GetWapBudgetViewModel(productionPlanId, budgetAgencyId, discretionaryRequestId, null, loggedInUser));
        }

        [HttpPost("SaveWapBudgetInfo")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveWapBudgetInfo([FromBody] SaveWapBudgetInfoDTO saveWapBudgetInfo)
        {
            var loggedInUser = GetLoggedInUser();
            int agencyId = GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser);
            // Both methods receive the same resolved agency and user; only the flag decides which
            // one runs.
            return Ok(saveWapBudgetInfo.ForDiscretionaryBudget ? _productionPlanService.SaveWapBudgetInfoDiscretionary(saveWapBudgetInfo, agencyId, loggedInUser)
                : _productionPlanService.SaveWapBudgetInfo(saveWapBudgetInfo, agencyId, loggedInUser));
        }

        [HttpPost("SaveWapBudgetItem")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveWapBudgetItem([FromBody] SaveWapBudgetItemDTO saveWapBudgetItem)
        {
            var loggedInUser = GetLoggedInUser();
            int agencyId = GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser);
            return Ok(saveWapBudgetItem.ForDiscretionaryBudget ? _productionPlanService.SaveWapBudgetItemDiscretionary(saveWapBudgetItem, agencyId, loggedInUser)
                : _productionPlanService.SaveWapBudgetItem(saveWapBudgetItem, agencyId, loggedInUser));
        }

        [HttpPost("SaveWapBudget")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveWapBudget([FromBody] SaveWapBudgetDTO saveWapBudget)
        {
            var loggedInUser = GetLoggedInUser();
            // Unlike info and items, the whole-budget save has no discretionary variant.
            return Ok(_productionPlanService.SaveWapBudget(saveWapBudget, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser), loggedInUser));
        }

        [HttpPost("SaveWapBudgetComments")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveWapBudgetComments([FromBody] SaveWapBudgetCommentsDTO saveWapBudgetComments)
        {
            var loggedInUser = GetLoggedInUser();
            return Ok(_productionPlanService.SaveWapBudgetComments(saveWapBudgetComments, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser), loggedInUser));
        }

        [HttpGet("GetProductionPlansStatusViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetProductionPlansStatusViewModel()
        {
            var loggedInUser = GetLoggedInUser();
            // When no report is selected, 0 is passed as the report id.
            return Ok(_productionPlanService.GetProductionPlansStatusViewModel(GetSelectedReportId() ?? 0, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser)));
        }

        [HttpPost("SubmitWapBudget")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SubmitWapBudget([FromQuery] int productionPlanId)
        {
            var loggedInUser = GetLoggedInUser();
            // The service answers only true or false. False becomes a 400 with a fixed message, so
            // the caller cannot see why; true returns a body of true.
            if (!_productionPlanService.SubmitWapBudget(productionPlanId, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser), loggedInUser))
                return BadRequest("The production plan cannot be submitted.");
            return Ok(true);
        }

        [HttpPost("SendBackWapBudget")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SendBackWapBudget([FromQuery] int productionPlanId)
        {
            var loggedInUser = GetLoggedInUser();
            // The service result is returned as is, with no mapping of failure to an error status.
            return Ok(_productionPlanService.SendBackWapBudget(productionPlanId, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser), loggedInUser));
        }

        [HttpPost("ProcessWapBudget")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult ProcessWapBudget([FromQuery] int productionPlanId)
        {
            var loggedInUser = GetLoggedInUser();
            // As with send-back, whatever the service returns goes straight to the caller.
            return Ok(_productionPlanService.ProcessWapBudget(productionPlanId, GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser), loggedInUser));
        }

        [HttpGet("GetReviewProductionPlansViewModel")]
        [ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetReviewProductionPlansViewModel(int productionPlanId)
        {
            var loggedInUser = GetLoggedInUser();
            // Other user types get 401 rather than 403. No agency is resolved here; the production
            // plan id alone selects what is reviewed.
            if (!loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator) && !loggedInUser.IsUserType(UserTypeEnum.AggregateReadonly)) return Unauthorized();
            return Ok(_productionPlanService.GetReviewProductionPlansViewModel(productionPlanId, loggedInUser));
        }
    }
}
