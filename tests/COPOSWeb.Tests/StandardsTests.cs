/*
 * Tests that drive the organizational standards API and the print report page over HTTP as users
 * of several types, then check both the JSON answers and rows read straight from the database.
 * Agency and user names carry a random suffix so that tests sharing the CoposFactory fixture's
 * database stay apart. AddStandard builds what the agency side answers: it writes a goal and
 * category through the context, then has the system administrator made in the constructor create a
 * standard, two documentation types and one group over the management API. Each test then saves
 * agency answers through Save and reads back what those saves left behind: alerts, transaction log
 * entries, compliance status and printed HTML.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;

namespace COPOSWeb.Tests;

/// <summary>
/// Organizational standards (J32) and the printed standards and board reports (J33): the
/// administrator's standards and documentation types, the agency's answers, submission, approval
/// and feedback with their alerts and transaction log, and /Auth/PrintReport's documents.
/// </summary>
public class StandardsTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    /// <summary>
    /// Six hex characters of a new GUID. xUnit builds a new class instance for every test, so each
    /// test gets its own suffix for names and short texts.
    /// </summary>
    private readonly string _suffix = Guid.NewGuid().ToString("N")[..6];
    /// <summary>
    /// The system administrator's user row and login token. It is made once per test instance, in
    /// an agency of its own.
    /// </summary>
    private readonly (User User, Guid Token) _admin;

    public StandardsTests(CoposFactory factory)
    {
        _factory = factory;
        // Creating a client starts the test host before the constructor adds any rows through the
        // factory.
        _factory.CreateClient();
        _admin = factory.AddUserWithLogin(factory.AddAgency("State " + _suffix).AgencyId, UserTypeEnum.SystemAdministrator, "osadmin" + _suffix);
    }

    /// <summary>
    /// Checks the status first, so a refused or failed call shows up as a status mismatch instead
    /// of a JSON parse error.
    /// </summary>
    private static async Task<JsonNode> Json(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// A category and a standard of it whose one group of documentation types (checked by the
    /// rule given) holds two new types, made through the management API.
    /// </summary>
    private async Task<(int StandardId, int[] TypeIds)> AddStandard(HttpClient admin, DocumentationValidationType rule)
    {
        // The goal and category go straight into the database, since only the category id is
        // needed. The generated id can be read once SaveChanges has run.
        int categoryId = _factory.WithContext(c =>
        {
            var goal = new OsGoal { GoalText = "Goal " + _suffix, GoalOrder = 1 };
            var category = new OsCategory { CategoryName = "Category " + _suffix, CategoryOrder = 1, HelpText = "", Goal = goal };
            c.OsCategories.Add(category);
            c.SaveChanges();
            return category.CategoryId;
        });
        // A random short text such as "9.a1b2" lets the Single lookup below pick out this standard
        // from every standard the shared database holds.
        string shortText = "9." + Guid.NewGuid().ToString("N")[..4];
        // The response carries the whole standards list, not just the new row, so the new
        // standard's id is found by its unique short text.
        var standards = await Json(await admin.PostAsJsonAsync("/api/OrganizationalStandardsManagement/SaveStandard",
            new { standardId = 0, categoryId, shortText, text = "Partnerships " + shortText, required = true, board = true }));
        int standardId = standards["standards"]!.AsArray().Single(s => (string)s!["shortText"]! == shortText)!["standardId"]!.GetValue<int>();
        var typeIds = new List<int>();
        // Each type is created with id 0 and found by its text in the returned list of
        // documentation types. The ids are kept in creation order.
        foreach (string text in new[] { "Minutes " + shortText, "Surveys " + shortText })
        {
            var types = await Json(await admin.PostAsJsonAsync("/api/OrganizationalStandardsManagement/UpdateDocumentationType", new { id = 0, text }));
            typeIds.Add(types["documentationTypes"]!.AsArray().Single(t => (string)t!["documentationTypeText"]! == text)!["id"]!.GetValue<int>());
        }
        // The standard gets one group, "Evidence", which holds both new types and uses the rule
        // passed in. The standard's own validationType is AllGroupsTrue.
        var model = await Json(await admin.PostAsJsonAsync("/api/OrganizationalStandardsManagement/SaveStandardDocumentationTypes", new
        {
            standardId, validationType = (int)DocumentationGroupValidationType.AllGroupsTrue,
            groups = new[] { new { id = 0, text = "Evidence", validationType = (int)rule, documentationTypeIds = typeIds } }
        }));
        // groups[0] is the only group saved above.
        var group = model["standardDocumentationTypes"]!.AsArray().Single(s => s!["standardId"]!.GetValue<int>() == standardId)!["groups"]![0]!;
        // The group must return the type ids in the order they were sent.
        Assert.Equal(typeIds, group["documentationTypeIds"]!.AsArray().Select(i => i!.GetValue<int>()));
        // Once the types belong to a group, the list must not mark either of them as deletable.
        Assert.DoesNotContain(model["documentationTypes"]!.AsArray(), t => typeIds.Contains(t!["id"]!.GetValue<int>()) && t["canBeDeleted"]!.GetValue<bool>());
        return (standardId, typeIds.ToArray());
    }

    /// <summary>
    /// Sends the agency's answer for a standard. The body is an anonymous object, so each call
    /// sends only the fields its test needs.
    /// </summary>
    private static Task<HttpResponseMessage> Save(HttpClient client, object saveStandard) => client.PostAsJsonAsync("/api/OsReport/SaveStandard", saveStandard);

    [Fact]
    public async Task OnlyTheAdministratorManagesStandards()
    {
        // This is a local administrator of another agency. Its token is valid, so the refusal is
        // 403 rather than 401.
        var user = _factory.AddUserWithLogin(_factory.AddAgency("Agency " + _suffix).AgencyId, UserTypeEnum.LocalAdministrator, "osmanager" + _suffix);

        var response = await _factory.ClientFor(user.Token).PostAsJsonAsync("/api/OrganizationalStandardsManagement/SaveStandard", new { standardId = 0, categoryId = 1, shortText = "x", text = "x" });

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
    }

    [Fact]
    public async Task AgencyMeetsAStandardSubmitsItAndTheAdministratorSendsFeedback()
    {
        var admin = _factory.ClientFor(_admin.Token);
        var (standardId, typeIds) = await AddStandard(admin, DocumentationValidationType.MustSelectAll);
        var agency = _factory.AddAgency("Meeting Agency " + _suffix);
        var user = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "osuser" + _suffix);
        var client = _factory.ClientFor(user.Token);
        // The document row is added straight to the database, so the save below can attach it by
        // its id.
        int documentId = _factory.WithContext(c =>
        {
            var document = new OsDocument { AgencyId = agency.AgencyId, Filename = "minutes.pdf", UploaderId = user.User.UserId, UploadDate = DateTime.Now, EcsDocumentGuid = "x" };
            c.OsDocuments.Add(document);
            c.SaveChanges();
            return document.DocumentId;
        });

        // One save answers met, sets today's date, chooses both types (which satisfies
        // MustSelectAll), attaches the document and adds a note.
        var standard = await Json(await Save(client, new { standardId, metAnswer = true, dateOfComplianceAnswer = DateTime.Today.ToString("yyyy-MM-dd"), selectedDocumentationTypeIds = typeIds, addDocumentId = documentId, addNote = "Minutes of March" }));
        // After this save by a local administrator the standard is still awaiting approval, and
        // the documentation check passes.
        Assert.True(standard["awaitingApproval"]!.GetValue<bool>());
        Assert.True(standard["documentationTypesValid"]!.GetValue<bool>());
        Assert.Equal("minutes.pdf", (string)standard["documents"]![0]!["filename"]!);
        Assert.Equal("Minutes of March", (string)standard["notes"]![0]!["text"]!);

        // Submission takes a form-encoded body, not JSON.
        var submitted = await client.PostAsync("/api/OsReport/SubmitStandardToExecutiveDirector", new FormUrlEncodedContent(new Dictionary<string, string> { ["standardId"] = standardId.ToString() }));
        Assert.Equal(HttpStatusCode.OK, submitted.StatusCode);
        var feedback = await Json(await admin.PostAsJsonAsync("/api/OsReport/SendStandardFeedback", new { standardId, agencyId = agency.AgencyId, text = "Add the survey too." }));
        Assert.True(feedback["showReviewSentSuccess"]!.GetValue<bool>());

        // Ordering by id puts the alerts in the order they were written.
        var alerts = _factory.WithContext(c => c.Alerts.Where(a => a.AgencyId == agency.AgencyId).OrderBy(a => a.Id).ToList());
        // The agency has exactly two alerts: a MelbenexOsAlert, which is already marked worked
        // after the feedback, then an AgencyOsAlert carrying the feedback text.
        Assert.Equal(new[] { (int)AlertType.MelbenexOsAlert, (int)AlertType.AgencyOsAlert }, alerts.Select(a => a.AlertType));
        Assert.True(alerts[0].Worked);
        Assert.Equal("Add the survey too.", alerts[1].Description);
        var log = await Json(await admin.GetAsync($"/api/OsReport/GetOsTransactionLogViewModel?agencyId={agency.AgencyId}&standardId={standardId}"));
        // The single save above wrote four log entries, which are expected in exactly this order.
        Assert.Equal(new[] { "Add Note", "Add Document", "Date Of Compliance Change", "Met Status Change" }, log["transactions"]!.AsArray().Select(t => (string)t!["transaction"]!));
        // The status's category must match the category row the standard belongs to in the
        // database.
        var status = await Json(await admin.GetAsync($"/api/StandardComplianceStatuses/GetAgencyStandardComplianceStatuses/{agency.AgencyId}/{standardId}"));
        Assert.Equal(_factory.WithContext(c => c.OsStandards.Single(s => s.StandardId == standardId).CategoryId), status["categoryId"]!.GetValue<int>());
        Assert.True(status["awaitingApproval"]!.GetValue<bool>());
    }

    [Fact]
    public async Task ChangingAnApprovedAnswerWithdrawsTheApprovalAndAlertsTheAgencyOnce()
    {
        var (standardId, typeIds) = await AddStandard(_factory.ClientFor(_admin.Token), DocumentationValidationType.MustSelectAll);
        var agency = _factory.AddAgency("Approved Agency " + _suffix);
        var director = _factory.ClientFor(_factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, "osdirector" + _suffix).Token);
        string today = DateTime.Today.ToString("yyyy-MM-dd");

        // Only the first of the two types is chosen under MustSelectAll, so the check fails and
        // reports the second type as missing.
        var partial = await Json(await Save(director, new { standardId, metAnswer = true, dateOfComplianceAnswer = today, selectedDocumentationTypeIds = typeIds.Take(1) }));
        Assert.False(partial["documentationTypesValid"]!.GetValue<bool>());
        Assert.Equal(typeIds.Skip(1), partial["invalidDocumentationTypes"]!.AsArray().Select(i => i!.GetValue<int>()));
        // Approval travels in the same save request, along with the approver's initials.
        var approved = await Json(await Save(director, new { standardId, metAnswer = true, dateOfComplianceAnswer = today, approveOrUnapproveStandard = true, approvalInitials = "TB" }));
        Assert.True(approved["standardIsMet"]!.GetValue<bool>());
        // Setting met to false withdraws the approval and clears the initials, as the asserts
        // below check.
        var withdrawn = await Json(await Save(director, new { standardId, metAnswer = false, dateOfComplianceAnswer = today }));
        // The standard is approved again, so that the next change has an approval to withdraw.
        await Save(director, new { standardId, metAnswer = true, dateOfComplianceAnswer = today, approveOrUnapproveStandard = true, approvalInitials = "TB" });
        // Changing only the compliance date withdraws the approval a second time. That gives two
        // UnapproveStandard log rows but still only one AgencyOsAlert for the agency.
        await Save(director, new { standardId, metAnswer = true, dateOfComplianceAnswer = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") });

        Assert.False(withdrawn["approved"]!.GetValue<bool>());
        Assert.Equal("", (string)withdrawn["approvalInitials"]!);
        Assert.Equal(1, _factory.WithContext(c => c.Alerts.Count(a => a.AgencyId == agency.AgencyId && a.AlertType == (int)AlertType.AgencyOsAlert)));
        Assert.Equal(2, _factory.WithContext(c => c.OsTransLogs.Count(l => l.AgencyId == agency.AgencyId && l.TransTypeId == (int)OSTransactionType.UnapproveStandard)));
    }

    [Fact]
    public async Task AnExactlyOneGroupWithNoTypeChosenFailsOnAllItsTypes()
    {
        var (standardId, typeIds) = await AddStandard(_factory.ClientFor(_admin.Token), DocumentationValidationType.MustSelectExactlyOne);
        var user = _factory.AddUserWithLogin(_factory.AddAgency("None Chosen Agency " + _suffix).AgencyId, UserTypeEnum.LocalAdministrator, "osnone" + _suffix);

        // No type is chosen in a MustSelectExactlyOne group, so both types come back as invalid,
        // in their original order.
        var standard = await Json(await Save(_factory.ClientFor(user.Token), new { standardId, metAnswer = true, dateOfComplianceAnswer = DateTime.Today.ToString("yyyy-MM-dd"), selectedDocumentationTypeIds = Array.Empty<int>() }));

        Assert.False(standard["documentationTypesValid"]!.GetValue<bool>());
        Assert.Equal(typeIds, standard["invalidDocumentationTypes"]!.AsArray().Select(i => i!.GetValue<int>()));
    }

    [Fact]
    public async Task AStandardNotMarkedMetCannotBeSubmitted()
    {
        var (standardId, _) = await AddStandard(_factory.ClientFor(_admin.Token), DocumentationValidationType.MustSelectAtLeastOne);
        var user = _factory.AddUserWithLogin(_factory.AddAgency("Unmet Agency " + _suffix).AgencyId, UserTypeEnum.LocalAdministrator, "osunmet" + _suffix);

        // This agency never saved an answer, so the standard is not met and submission answers
        // 400.
        var response = await _factory.ClientFor(user.Token).PostAsync("/api/OsReport/SubmitStandardToExecutiveDirector", new FormUrlEncodedContent(new Dictionary<string, string> { ["standardId"] = standardId.ToString() }));

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task BoardListingAndComplianceReportPrintWithTheAgencysData()
    {
        var admin = _factory.ClientFor(_admin.Token);
        var (standardId, typeIds) = await AddStandard(admin, DocumentationValidationType.MustSelectAtLeastOne);
        var agency = _factory.AddAgency("Printed Agency " + _suffix);
        var director = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.ExecutiveDirector, "osprinted" + _suffix);
        // The director answers met, chooses every type and approves in one save, so the compliance
        // report counts this standard as met.
        await Save(_factory.ClientFor(director.Token), new { standardId, metAnswer = true, dateOfComplianceAnswer = DateTime.Today.ToString("yyyy-MM-dd"), selectedDocumentationTypeIds = typeIds, approveOrUnapproveStandard = true, approvalInitials = "DR" });
        // The organization type and one board member are written straight to the database for the
        // printed listing and compliance report.
        _factory.WithContext(c =>
        {
            c.Agencies.Find(agency.AgencyId)!.OrganizationType = (int)OrganizationTypeEnum.PublicCAA;
            c.BoardMembers.Add(new BoardMember { AgencyId = agency.AgencyId, SectorId = (int)BoardSector.LowIncome, Fname = "Rosa", MiddleInitial = "", Lname = "Alvarez", Suffix = "", Position = "Secretary", Title = "", County = "Lebanon",
                Phone = "717-555-0203", Email = "rosa@example.org", RepresentativeFname = "", RepresentativeLname = "", Organization = "", Committees = "", Geographic = "", Extension = "", DateCreated = DateTime.Now });
            return c.SaveChanges();
        });

        // Both reports come back as HTML strings, and the administrator fetches both.
        var listing = await admin.GetStringAsync($"/Auth/PrintReport?boardReport=listing&agencyId={agency.AgencyId}");
        var compliance = await admin.GetStringAsync($"/Auth/PrintReport?osReport=compliance&reportType={(int)OsComplianceReportType.All}");
        var menus = await Json(await _factory.ClientFor(director.Token).GetAsync("/api/DownloadReports/GetDownloadReportsViewModel"));
        var plainUser = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "osplain" + _suffix);
        // A plain user gets 403 for the monthly standards report of their own agency.
        var refused = await _factory.ClientFor(plainUser.Token).GetAsync($"/Auth/PrintReport?osReport=monthly&agencyId={agency.AgencyId}");

        Assert.Contains("Board Listing: Printed Agency", listing);
        Assert.Contains("<td>Rosa Alvarez</td><td>Low Income</td><td>Secretary</td>", listing);
        // The regex removes whitespace between tags, so the expected row matches however the
        // template is indented. "Public" comes from PublicCAA. "Test ExecutiveDirector" is the
        // director's name as AddUserWithLogin builds it. The total after "1 of" is left unchecked,
        // as other tests sharing the database add standards too.
        Assert.Contains("Printed Agency " + _suffix + "</td><td>Public</td><td>Test ExecutiveDirector</td><td>1 of ", System.Text.RegularExpressions.Regex.Replace(compliance, @">\s+<", "><"));
        // The director's download menus must include a Board menu whose first item links to the
        // board listing.
        Assert.Contains(menus["menus"]!.AsArray(), m => (string)m!["name"]! == "Board" && m["menuItems"]![0]!["url"]!.ToString().Contains("boardReport=listing"));
        Assert.Contains(menus["menus"]!.AsArray(), m => (string)m!["name"]! == "Organizational Standards");
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
    }
}
