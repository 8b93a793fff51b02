/*
 * Smoke tests of the started program: the migrated database answers a query on every DbSet of the
 * context, and requests without a valid login are refused. API routes answer 401, and an unknown
 * token also gets its cookie cleared. Admin pages redirect to the login page instead.
 */
using System.Net;
using COPOSWeb.Repository;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Tests;

public class StartTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public StartTests(CoposFactory factory)
    {
        _factory = factory;
        _factory.CreateClient();
    }

    [Fact]
    public void MigrationMakesEveryTableAndViewOfTheModel()
    {
        var failures = _factory.WithContext(context =>
        {
            var failed = new List<string>();
            // Reflection finds every DbSet<> property of the context. Fetching at most one row
            // from each makes a missing table or view, or a mismatched column, throw.
            foreach (var property in typeof(COPOSWebContext).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
            {
                // The cast to IQueryable<object> works through covariance, because entity types
                // are reference types.
                var set = (IQueryable<object>)property.GetValue(context)!;
                // Errors are collected rather than thrown, so a single run reports every broken
                // set.
                try { set.Take(1).ToList(); }
                catch (Exception ex) { failed.Add(property.Name + ": " + ex.Message); }
            }
            return failed;
        });
        Assert.Empty(failures);
        // The main creation migration must be among the migrations recorded as applied.
        Assert.Contains("20240101000000_COPOS_DB_MAIN_CREATE", _factory.WithContext(c => c.Database.GetAppliedMigrations().ToList()));
    }

    [Fact]
    public async Task ProtectedRouteWithoutOrWithUnknownTokenIsUnauthorized()
    {
        var client = _factory.CreateClient();
        var response = await client.GetAsync("/api/FeedBack/GetQuestionsCommentsViewModel");
        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);

        var request = new HttpRequestMessage(HttpMethod.Get, "/api/FeedBack/GetQuestionsCommentsViewModel");
        // A random GUID is never a stored login token. It must be refused, and the response must
        // send back an emptied utoken cookie.
        request.Headers.Add("Cookie", "utoken=" + Guid.NewGuid());
        response = await client.SendAsync(request);
        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        Assert.Contains(response.Headers.GetValues("Set-Cookie"), c => c.StartsWith("utoken=;"));
    }

    [Fact]
    public async Task AdminPageWithoutTokenLeadsToLogin()
    {
        // Auto-redirect is off so that the 302 and its Location header are seen directly.
        var client = _factory.CreateClient(new Microsoft.AspNetCore.Mvc.Testing.WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        var response = await client.GetAsync("/Admin/ViewLogs");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.StartsWith("/Public/Login", response.Headers.Location!.PathAndQuery);
    }
}
