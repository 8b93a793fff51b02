using COPOSWeb.Repository;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

/// <summary>
/// Requests without an active login token get a 401 result; otherwise the result stays unset and
/// the request continues.
/// </summary>
public class CustomAuthenticationFilter : IAsyncAuthorizationFilter
{
    private readonly COPOSWebContext _context;

    public CustomAuthenticationFilter(COPOSWebContext context)
    {
        _context = context ?? throw new ArgumentNullException(nameof(context));
    }

    public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        // Check if the utoken cookie is present
        var hasToken = context.HttpContext.Request.Cookies.TryGetValue("utoken", out string? userToken);
        if (!hasToken)
        {
            // Unauthorized access (no utoken cookie present)
            context.Result = new UnauthorizedResult();
            return;
        }

        // Verify the utoken value
        COPOSWeb.Repository.User user = new COPOSWeb.Repository.User(_context);
        // A missing or non-GUID cookie value yields null without a database lookup, so it gets the
        // same 401 and cookie removal as an unknown token.
        COPOSWeb.Repository.UserLogin? userLogin = Guid.TryParse(userToken, out Guid userLoginGuid)
            ? await user.GetActiveUserLoginAsync(userLoginGuid, includeUser: false)
            : null;
        if (userLogin == null)
        {
            // Unauthorized access (invalid utoken cookie value)
            context.Result = new UnauthorizedResult();

            // Remove the utoken cookie
            context.HttpContext.Response.Cookies.Delete("utoken");
        }
    }
}
