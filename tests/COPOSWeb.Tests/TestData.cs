/*
 * Extension methods on CoposFactory that the test classes use to make their own rows and clients.
 * The two Add helpers each open a context through WithContext, save, and return the saved entity
 * with its generated id. AddUserWithLogin also writes an active login and returns its GUID.
 * ClientFor turns that GUID, plus optional work type, report and agency selections, into Cookie
 * headers on a fresh client.
 */
using COPOSWeb.Enums;
using COPOSWeb.Repository;

namespace COPOSWeb.Tests;

/// <summary>
/// Rows the tests make for themselves: an agency, a user of a type with an active login, and a
/// client that sends that login's cookies as the pages do.
/// </summary>
public static class TestData
{
    public static Agency AddAgency(this CoposFactory factory, string name = "Test Agency") => factory.WithContext(context =>
    {
        // The short texts reuse the name, so rows from the same call share one label.
        var agency = new Agency { AgencyName = name, ShortText = name, WAPShortText = name, FirstReportId = 1 };
        context.Agencies.Add(agency);
        context.SaveChanges();
        return agency;
    });

    public static (User User, Guid Token) AddUserWithLogin(this CoposFactory factory, int agencyId, UserTypeEnum userType, string userName = "tester") => factory.WithContext(context =>
    {
        // Lname is the user type's name, so a director reads as "Test ExecutiveDirector" in
        // printed reports. The email is the user name plus "@example.org".
        var user = new User { AgencyId = agencyId, UserName = userName, Fname = "Test", Lname = userType.ToString(), Email = userName + "@example.org", UserTypeId = (int)userType, Active = true, Disposed = false };
        context.Users.Add(user);
        // The first save gives the user its UserId, which the login row needs.
        context.SaveChanges();
        var token = Guid.NewGuid();
        // The login times out after one hour and expires after eight hours.
        context.UserLogins.Add(new UserLogin { UserLoginGuid = token, UserId = user.UserId, LoginDate = DateTime.UtcNow, TimeoutDate = DateTime.Now.AddHours(1), ExpirationDate = DateTime.Now.AddHours(8) });
        context.SaveChanges();
        return (user, token);
    });

    public static HttpClient ClientFor(this CoposFactory factory, Guid token, int? workTypeId = (int)WorkTypeEnum.CSBG, int? reportId = null, int? selectedAgencyId = null)
    {
        // HandleCookies is off, so no cookie container alters the fixed Cookie header added below.
        var client = factory.CreateClient(new Microsoft.AspNetCore.Mvc.Testing.WebApplicationFactoryClientOptions { HandleCookies = false, BaseAddress = factory.ClientOptions.BaseAddress });
        var cookies = new List<string> { "utoken=" + token };
        // Work type defaults to CSBG, and passing null leaves that cookie out. The report and
        // agency cookies are sent only when a value is given.
        if (workTypeId != null) cookies.Add("selectedWorkTypeId=" + workTypeId);
        if (reportId != null) cookies.Add("selectedReportId=" + reportId);
        if (selectedAgencyId != null) cookies.Add("selectedAgencyId=" + selectedAgencyId);
        client.DefaultRequestHeaders.Add("Cookie", string.Join("; ", cookies));
        return client;
    }
}
