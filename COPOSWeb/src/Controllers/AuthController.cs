/*
 * An MVC controller that returns Razor views with no model. None of the actions take parameters,
 * read data or check anything; each renders the view named after itself. Unlike the API
 * controllers, it derives from Controller rather than CoposBaseController, and it has no route
 * attribute or CustomAuthenticationFilter, so conventional routing decides its URLs. Renaming an
 * action without renaming its view breaks that page.
 */
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    /// <summary>
    /// Pages of a signed-in user; each page loads its data from the APIs with the cookies it holds.
    /// </summary>
    public class AuthController : Controller
    {
        /// <summary>
        /// View() with no arguments uses the action name. Here it looks for
        /// Views/Auth/WorkPlanStatus.cshtml first, then the shared views folder, and throws at
        /// render time if neither exists.
        /// </summary>
        public IActionResult WorkPlanStatus()
        {
            return View();
        }

        public IActionResult CommunityActionPlan()
        {
            return View();
        }

        public IActionResult WapBudgetEntry()
        {
            return View();
        }

        public IActionResult ManageDiscretionaryRequests()
        {
            return View();
        }

        public IActionResult DiscretionaryRequestInstructions()
        {
            return View();
        }

        public IActionResult VehicleEquipmentManagement()
        {
            return View();
        }

        public IActionResult BoardAndKeyStaffManagement()
        {
            return View();
        }

        public IActionResult QualityControlInspectors()
        {
            return View();
        }

        public IActionResult AgencyQuestionnaire()
        {
            return View();
        }

        public IActionResult AgencyInformationHelp()
        {
            return View();
        }

        public IActionResult WAPQuestionnaireInstructions()
        {
            return View();
        }

        public IActionResult StatusReport()
        {
            return View();
        }

        public IActionResult ManageDocumentation()
        {
            return View();
        }

        public IActionResult Terms()
        {
            return View();
        }

        public IActionResult SelectReportingPeriod()
        {
            return View();
        }

        public IActionResult Dashboard()
        {
            return View();
        }

        public IActionResult Budget()
        {
            return View();
        }

        public IActionResult EnrollmentGoals()
        {
            return View();
        }

        public IActionResult Subcontractors()
        {
            return View();
        }

        public IActionResult CommunityActionPlanInstructions()
        {
            return View();
        }

        public IActionResult ReportOverride()
        {
            return View();
        }

        public IActionResult ReportSection()
        {
            return View();
        }

        public IActionResult ReportSubmission()
        {
            return View();
        }

        public IActionResult DownloadReports()
        {
            return View();
        }

        public IActionResult AgencyDataWheel()
        {
            return View();
        }

        public IActionResult OrganizationManagement()
        {
            return View();
        }

        public IActionResult UserManagement()
        {
            return View();
        }

        public IActionResult InitiativeManagement()
        {
            return View();
        }

        public IActionResult SearchInitiatives()
        {
            return View();
        }

        /// <summary>
        /// Adding a page means adding an action here and a view file of the same name; no other
        /// registration appears in this controller.
        /// </summary>
        public IActionResult OrganizationalStandards()
        {
            return View();
        }
    }
}
