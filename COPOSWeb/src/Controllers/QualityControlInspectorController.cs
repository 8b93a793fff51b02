/*
 * Exposes reads and writes of quality control inspectors as JSON endpoints under
 * api/QualityControlInspector, each behind CustomAuthenticationFilter. Every action takes the
 * signed-in user from the base controller and passes it to IQualityControlInspectorService. Where
 * an agency is needed, it also passes the agency that GetSelectedAgencyIdOrLoggedInUserAgencyId
 * returns. It answers 200 with whatever the service returns.
 */
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.Interface;
using Microsoft.AspNetCore.Mvc;

namespace COPOSWeb.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class QualityControlInspectorController(IQualityControlInspectorService qualityControlInspectorService, COPOSWebContext context) : CoposBaseController(context)
    {
        private readonly IQualityControlInspectorService _qualityControlInspectorService = qualityControlInspectorService;

        [HttpGet("GetQualityControlInspectorViewModel"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult GetQualityControlInspectorViewModel()
        {
            var user = GetLoggedInUser();
            // The user is fetched once and reused for the agency and masquerading arguments, so
            // all three come from the same sign-in.
            return Ok(_qualityControlInspectorService.GetQualityControlInspectorViewModel(user, GetSelectedAgencyIdOrLoggedInUserAgencyId(user), IsMasquerading(user)));
        }

        [HttpPost("SaveQualityControlInspector"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SaveQualityControlInspector([FromBody] QualityControlInspectorDTO dto)
        {
            var user = GetLoggedInUser();
            return Ok(_qualityControlInspectorService.SaveQualityControlInspector(dto, user, GetSelectedAgencyIdOrLoggedInUserAgencyId(user)));
        }

        /// <summary>
        /// Disposal passes no agency id, only the posted DTO and the user.
        /// </summary>
        [HttpPost("SetQualityControlInspectorDisposed"), ServiceFilter(typeof(CustomAuthenticationFilter))]
        public IActionResult SetQualityControlInspectorDisposed([FromBody] QualityControlInspectorDTO dto) => Ok(_qualityControlInspectorService.SetQualityControlInspectorDisposed(dto, GetLoggedInUser()));
    }
}
