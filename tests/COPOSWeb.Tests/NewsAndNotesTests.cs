/*
 * Tests the news-and-notes API over HTTP against the shared CoposFactory, using one system
 * administrator client to post and manage items. _Save posts one item and returns the id the
 * server reports. _Active makes a new ordinary user bound to a work type and returns the headers
 * that user is shown. Each header carries a random six-character suffix, so rows other tests leave
 * in the shared factory can't satisfy or break the Contains and DoesNotContain checks.
 */
using System.Net;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;

namespace COPOSWeb.Tests;

/// <summary>
/// News and notes (J12): an administrator posts them for a work type, its users read them from the
/// start date, and disposed ones are gone. Attachments are stored through IOsDocumentService.
/// </summary>
public class NewsAndNotesTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    private readonly HttpClient _admin;
    private readonly int _agencyId;

    public NewsAndNotesTests(CoposFactory factory)
    {
        _factory = factory;
        _factory.CreateClient();
        // The agency name gets the first six hex characters of a fresh Guid, so each test instance
        // works in its own agency.
        _agencyId = factory.AddAgency("News Agency " + Guid.NewGuid().ToString("N")[..6]).AgencyId;
        _admin = factory.ClientFor(factory.AddUserWithLogin(_agencyId, UserTypeEnum.SystemAdministrator, "newsadmin" + Guid.NewGuid().ToString("N")[..6]).Token);
    }

    /// <summary>
    /// Returns the raw response rather than asserting success, so callers can check error statuses
    /// such as 500 and 401.
    /// </summary>
    private static async Task<HttpResponseMessage> _Post(HttpClient client, string action, Dictionary<string, string> fields) =>
        await client.PostAsync("/api/NewsAndNotes/" + action, new FormUrlEncodedContent(fields));

    private async Task<int> _Save(string header, int? workTypeId, DateTime? startDate)
    {
        // Id is sent as "0" and a null work type or start date goes as an empty string; a start
        // date of 4 March 2025 is sent as "2025-03-04".
        var response = await _Post(_admin, "SaveNewsAndNotes", new() { ["Id"] = "0", ["Header"] = header, ["NewsAndNotesContent"] = header + " content",
            ["WorkTypeId"] = workTypeId?.ToString() ?? "", ["StartDate"] = startDate?.ToString("yyyy-MM-dd") ?? "" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (int)JsonNode.Parse(await response.Content.ReadAsStringAsync())!["savedNewsAndNotesId"]!;
    }

    private async Task<List<string>> _Active(WorkTypeEnum workType)
    {
        // The second argument to ClientFor is the work type, so a new reader is made for each call
        // to see the list filtered for that work type.
        var client = _factory.ClientFor(_factory.AddUserWithLogin(_agencyId, UserTypeEnum.User, "reader" + Guid.NewGuid().ToString("N")[..6]).Token, (int)workType);
        var news = JsonNode.Parse(await client.GetStringAsync("/api/NewsAndNotes/GetActiveNewsAndNotes"))!.AsArray();
        return news.Select(n => (string)n!["header"]!).ToList();
    }

    [Fact]
    public async Task NewsIsPostedShownToItsWorkTypeAndDisposed()
    {
        string suffix = Guid.NewGuid().ToString("N")[..6];
        // The CSBG item starts yesterday, so it is already active, and its id is kept for disposal
        // below.
        int csbgId = await _Save("CSBG " + suffix, (int)WorkTypeEnum.CSBG, DateTime.Today.AddDays(-1));
        await _Save("WAP " + suffix, (int)WorkTypeEnum.WAP, null);
        // An item with no work type is expected to appear for CSBG readers as well.
        await _Save("Everyone " + suffix, null, null);
        // A start date three days ahead must keep this item out of the active list.
        await _Save("Later " + suffix, (int)WorkTypeEnum.CSBG, DateTime.Today.AddDays(3));

        var csbg = await _Active(WorkTypeEnum.CSBG);
        Assert.Contains("CSBG " + suffix, csbg);
        Assert.Contains("Everyone " + suffix, csbg);
        Assert.DoesNotContain("WAP " + suffix, csbg);
        Assert.DoesNotContain("Later " + suffix, csbg);
        Assert.Contains("WAP " + suffix, await _Active(WorkTypeEnum.WAP));

        // After disposal the item leaves the active list but is still listed by the management
        // view when disposed=true is asked for.
        Assert.Equal(HttpStatusCode.OK, (await _Post(_admin, "SetNewsAndNotesDisposed", new() { ["newsAndNotesId"] = csbgId.ToString(), ["disposed"] = "true" })).StatusCode);
        Assert.DoesNotContain("CSBG " + suffix, await _Active(WorkTypeEnum.CSBG));
        var disposed = JsonNode.Parse(await _admin.GetStringAsync("/api/NewsAndNotes/GetNewsAndNotesManagementViewModel?disposed=true"))!;
        Assert.Contains(disposed["newsAndNotes"]!.AsArray(), n => (int)n!["id"]! == csbgId);
    }

    // A header and the content are required; only a system administrator manages the news.
    [Fact]
    public async Task SavingNewsNeedsAHeaderContentAndAnAdministrator()
    {
        // A whitespace-only header counts as missing, and both validation failures come back as
        // 500 rather than 400.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "SaveNewsAndNotes", new() { ["Header"] = " ", ["NewsAndNotesContent"] = "text" })).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post(_admin, "SaveNewsAndNotes", new() { ["Header"] = "Header", ["NewsAndNotesContent"] = "" })).StatusCode);
        // A local administrator is refused with 401 even though the fields are valid.
        var user = _factory.ClientFor(_factory.AddUserWithLogin(_agencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token);
        Assert.Equal(HttpStatusCode.Unauthorized, (await _Post(user, "SaveNewsAndNotes", new() { ["Header"] = "Header", ["NewsAndNotesContent"] = "text" })).StatusCode);
    }
}
