/*
 * MVC action filter that runs before each action and makes sure the browser holds a "baseUrl"
 * cookie equal to the configured CoposUrl setting. It reads the request cookie, treats a missing
 * cookie as an empty string, and appends a new cookie only when the two values differ. A request
 * that already carries the matching value therefore gets no Set-Cookie header.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace COPOSWeb.Filters
{
    public class SetBaseUrlCookieActionFilter : IActionFilter
    {
        public SetBaseUrlCookieActionFilter(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        private readonly IConfiguration _configuration;
        private readonly string BaseUrlCookieName = "baseUrl";

        public void OnActionExecuting(ActionExecutingContext context)
        {
            var httpContext = context.HttpContext;


            var expectedBaseUrl = _configuration["CoposUrl"];

            string currentBaseUrl = "";

            if (httpContext.Request.Cookies.ContainsKey(BaseUrlCookieName))
            {
                currentBaseUrl = httpContext.Request.Cookies[BaseUrlCookieName] ?? "";
            }

            if (currentBaseUrl != expectedBaseUrl)
            {
                // The cookie applies to the whole site and lasts 30 days; the expiry is only
                // renewed when the value is rewritten.
                var option = new CookieOptions
                {
                    Path = "/",
                    SameSite = SameSiteMode.Strict,
                    Expires = DateTimeOffset.Now.AddDays(30)
                };

                httpContext.Response.Cookies.Append(BaseUrlCookieName, expectedBaseUrl, option);
            }
        }

        /// <summary>
        /// Nothing is done after the action runs.
        /// </summary>
        public void OnActionExecuted(ActionExecutedContext context)
        {
        }
    }
}
