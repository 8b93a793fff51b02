/*
 * Base class that gives API controllers cookie helpers for the current request. It writes and
 * deletes response cookies and reads the utoken, selectedAgencyId, selectedWorkTypeId and
 * selectedReportId request cookies. The login GUID in utoken is resolved to a User through the
 * database context, and the agency cookie is honoured only for system administrators, which is
 * what IsMasquerading compares against.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NLog;

namespace COPOSWeb.Controllers
{
    public class CoposBaseController : ControllerBase
    {
        private readonly COPOSWebContext _context;

        public CoposBaseController(COPOSWebContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public void SetCookie(string name, string value)
        {
            // The cookie expires one day from the server's local time; other options keep their
            // defaults.
            HttpContext.Response.Cookies.Append(name, value, new CookieOptions() { Expires = DateTime.Now.AddDays(1) });
        }

        public void DeleteCookie(string name)
        {
            HttpContext.Response.Cookies.Delete(name);
        }

        public User? GetLoggedInUser()
        {
            // Returns null when there is no utoken cookie. A value that is not a GUID makes
            // Guid.Parse throw FormatException.
            if (!Request.Cookies.TryGetValue("utoken", out string? utoken)) return null;
            return new User(_context).GetUserFromLoginGuid(Guid.Parse(utoken));
        }

        public Guid? GetLoggedInUserGuid()
        {
            if (!Request.Cookies.TryGetValue("utoken", out string? utoken)) return null;
            return Guid.Parse(utoken);
        }

        /// <summary>
        /// Example: a system administrator of agency 5 with selectedAgencyId=12 gets 12. Without
        /// that cookie, or for any other user type, 5 is returned. A non-numeric cookie makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public int GetSelectedAgencyIdOrLoggedInUserAgencyId(User loggedInUser)
        {
            if (loggedInUser.IsUserType(UserTypeEnum.SystemAdministrator))
            {
                if (Request.Cookies.TryGetValue("selectedAgencyId", out string? selectedAgencyId))
                {
                    return Convert.ToInt32(selectedAgencyId);
                }
            }
            return loggedInUser.AgencyId;
        }

        /// <summary>
        /// True only for a system administrator whose agency cookie names an agency other than
        /// their own.
        /// </summary>
        public bool IsMasquerading(User loggedInUser)
        {
            var selectedAgencyId = GetSelectedAgencyIdOrLoggedInUserAgencyId(loggedInUser);
            return selectedAgencyId != loggedInUser.AgencyId;
        }

        public int? GetSelectedWorkTypeId()
        {
            if (!Request.Cookies.TryGetValue("selectedWorkTypeId", out string? selectedWorkTypeId)) return null;
            return Convert.ToInt32(selectedWorkTypeId);
        }
        
        public int? GetSelectedReportId()
        {
            if (!Request.Cookies.TryGetValue("selectedReportId", out string? selectedReportId)) return null;
            return Convert.ToInt32(selectedReportId);
        }
    }
}
