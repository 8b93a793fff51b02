/*
 * Drives the document API end to end over HTTP. DocumentFactory starts an ECS web service
 * in-process from the aliased ECSStandIn assembly and points the program's Ecs:EndpointAddress at
 * it. DocumentTests then uploads, downloads, renames, shares, assigns, archives, mails and deletes
 * documents as a signed-in user. Outcomes the responses don't show are checked in the database
 * through WithContext and in the ECS store through an ECSWebServiceAdaptor. Each test makes its
 * own agency and user, so tests sharing one fixture only see their own rows.
 */
extern alias ecsstandin;

using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using ECSWebService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;

namespace COPOSWeb.Tests;

/// <summary>
/// The program with the ECS stand-in hosted in-process over https on a free loopback port, with the
/// certificate scripts/setup.sh makes and trusts, and a document folder of its own.
/// </summary>
public class DocumentFactory : MailFactory
{
    /// <summary>
    /// cert.pem and key.pem are read from this folder when the ECS app is created, so the folder
    /// must already hold them before the fixture is built.
    /// </summary>
    public const string CertFolder = "/var/lib/copos/ecs-cert";
    /// <summary>
    /// A fresh folder per factory, so stored documents never mix between fixtures; it is deleted
    /// when the factory is disposed.
    /// </summary>
    public string StorePath { get; } = Path.Combine(Path.GetTempPath(), "copos-ecs-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set once in the constructor, before any client exists, because ConfigureWebHost reads it
    /// when the program's host is first built.
    /// </summary>
    public string EcsEndpoint { get; }
    private readonly WebApplication _ecs;

    public DocumentFactory()
    {
        // Port 0 lets the operating system pick a free loopback port. The real address is only
        // known after start.
        _ecs = ecsstandin::ECSStandIn.StandInApp.Create(new[] { "--urls=https://127.0.0.1:0", "--ECS_CERT_PEM=" + CertFolder + "/cert.pem", "--ECS_KEY_PEM=" + CertFolder + "/key.pem", "--ECS_STORE_PATH=" + StorePath });
        // Constructors cannot await, so this blocks until the ECS app is listening and _ecs.Urls
        // holds the bound address.
        _ecs.StartAsync().GetAwaiter().GetResult();
        // Single() expects exactly one bound URL, matching the one --urls entry. The service path
        // is appended so SOAP calls reach the right route.
        EcsEndpoint = _ecs.Urls.Single() + ecsstandin::ECSStandIn.StandInApp.ServicePath;
    }

    /// <summary>
    /// A new adaptor on the same endpoint, so tests can read or probe the ECS store directly,
    /// bypassing the program.
    /// </summary>
    public ECSWebServiceAdaptor Ecs() => new("COPOS", "copos", "copos", "COPOS", EcsEndpoint);

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // The base settings, including the database connection string, are applied first; the ECS
        // address is then added on top.
        base.ConfigureWebHost(builder);
        builder.UseSetting("Ecs:EndpointAddress", EcsEndpoint);
    }

    protected override void Dispose(bool disposing)
    {
        // The program is shut down before the ECS app stops, so no request is still calling ECS.
        // The store folder may never have been created, hence the existence check.
        base.Dispose(disposing);
        _ecs.StopAsync().GetAwaiter().GetResult();
        if (Directory.Exists(StorePath)) Directory.Delete(StorePath, true);
    }
}

/// <summary>
/// One DocumentFactory is shared by every test in this class. Tests stay apart by making distinctly
/// named agencies and logins.
/// </summary>
public class DocumentTests : IClassFixture<DocumentFactory>
{
    private readonly DocumentFactory _factory;

    public DocumentTests(DocumentFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Posts the multipart fields the upload endpoint binds: file, newFilename and standardId. It
    /// throws on any non-success status, so refusals are read from flags in a successful JSON body.
    /// </summary>
    private static async Task<JsonNode> Upload(HttpClient client, string filename, byte[] content, string newFilename = "", int standardId = 0)
    {
        var form = new MultipartFormDataContent { { new ByteArrayContent(content), "file", filename }, { new StringContent(newFilename), "newFilename" }, { new StringContent(standardId.ToString()), "standardId" } };
        var response = await client.PostAsync("/api/OsDocument/UploadOsDocument", form);
        response.EnsureSuccessStatusCode();
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// The query object is sent as JSON. An empty object asks for the default list: active
    /// documents with no search term.
    /// </summary>
    private static async Task<JsonNode> Documents(HttpClient client, object query)
    {
        var response = await client.PostAsJsonAsync("/api/OsDocument/GetManageDocumentsViewModel", query);
        response.EnsureSuccessStatusCode();
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    /// <summary>
    /// Turns key/value tuples into a url-encoded form body for the endpoints that bind simple form
    /// fields.
    /// </summary>
    private static FormUrlEncodedContent Form(params (string Key, string Value)[] values) => new(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value)));

    [Fact]
    public async Task UserUploadsDownloadsRenamesAndDeletesADocument()
    {
        var agency = _factory.AddAgency("Document Agency");
        var user = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "documenter");
        var client = _factory.ClientFor(user.Token);
        // 70,000 bytes following i*7 truncated to a byte (0, 7, …, 252, then 3, 10, …). A
        // truncated or reordered transfer therefore fails the byte comparison.
        byte[] content = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();

        var uploaded = await Upload(client, "minutes.pdf", content);
        Assert.True((bool)uploaded["success"]!);
        int documentId = (int)uploaded["documentId"]!;

        var download = await client.GetAsync("/api/OsDocument/DownloadOsDocument?documentId=" + documentId);
        download.EnsureSuccessStatusCode();
        Assert.Equal(content, await download.Content.ReadAsByteArrayAsync());
        Assert.Equal("application/pdf", download.Content.Headers.ContentType!.MediaType);
        Assert.Equal("minutes.pdf", download.Content.Headers.ContentDisposition!.FileName);

        var rename = await client.PostAsync("/api/OsDocument/UpdateDocumentName", Form(("documentId", documentId.ToString()), ("name", "Board minutes")));
        // The rename response body is the stored name. The original extension is kept: "Board
        // minutes" becomes "Board minutes.pdf".
        Assert.Equal("Board minutes.pdf", await rename.Content.ReadAsStringAsync());
        var model = await Documents(client, new { });
        Assert.Equal("Board minutes.pdf", (string?)Assert.Single(model["documents"]!.AsArray())!["filename"]);

        // The ECS id lives only in the database row, so it is read there to check the ECS copy
        // directly.
        string ecsId = _factory.WithContext(c => c.OsDocuments.Single(d => d.DocumentId == documentId).EcsDocumentGuid);
        Assert.Equal(content, await _factory.Ecs().retrieve(ecsId));
        (await client.PostAsync("/api/OsDocument/DeleteDocument", Form(("documentId", documentId.ToString())))).EnsureSuccessStatusCode();
        Assert.False(_factory.WithContext(c => c.OsDocuments.Any(d => d.DocumentId == documentId)));
        // After the delete, retrieving the same id from ECS faults, showing the delete also
        // removed the ECS copy.
        await Assert.ThrowsAnyAsync<System.ServiceModel.FaultException>(() => _factory.Ecs().retrieve(ecsId));
        // With no address given the adaptor is still made, on the client's default address.
        Assert.Equal("ECSWebServicePort", new ECSWebServiceAdaptor().Endpoint);
    }

    [Fact]
    public async Task UploadsThatAreEmptyDuplicateOrOfATypeNotAllowedAreRefused()
    {
        var agency = _factory.AddAgency("Refusing Agency");
        var user = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "refused");
        var client = _factory.ClientFor(user.Token);
        // This first upload gives the duplicate check below a name to collide with.
        Assert.True((bool)(await Upload(client, "plan.docx", new byte[] { 1, 2, 3 }))["success"]!);

        var empty = await Upload(client, "empty.pdf", Array.Empty<byte>());
        // An empty file gives success false and errorEncountered true, rather than a non-success
        // status.
        Assert.Equal((false, true), ((bool)empty["success"]!, (bool)empty["errorEncountered"]!));
        // "other.docx" renamed "PLAN" is refused as a duplicate of plan.docx, so the name
        // comparison ignores letter case.
        Assert.True((bool)(await Upload(client, "other.docx", new byte[] { 1 }, "PLAN"))["duplicateFilename"]!);
        Assert.True((bool)(await Upload(client, "run.exe", new byte[] { 1 }))["fileTypeNotAllowed"]!);
        Assert.True((bool)(await Upload(client, "x.pdf", new byte[] { 1 }, "a<b"))["invalidFilename"]!);
        // Only plan.docx was stored; every refused upload left no row.
        Assert.Equal(1, _factory.WithContext(c => c.OsDocuments.Count(d => d.AgencyId == agency.AgencyId)));
    }

    [Fact]
    public async Task UnknownOrAnotherAgencysUnsharedDocumentIsNotFoundUntilShared()
    {
        var agency = _factory.AddAgency("Owning Agency");
        var other = _factory.AddAgency("Looking Agency");
        var owner = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "owner");
        var looker = _factory.AddUserWithLogin(other.AgencyId, UserTypeEnum.LocalAdministrator, "looker");
        var ownerClient = _factory.ClientFor(owner.Token);
        var lookerClient = _factory.ClientFor(looker.Token);
        int documentId = (int)(await Upload(ownerClient, "policy.pdf", new byte[] { 9, 9 }))["documentId"]!;

        // An id with no row answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await ownerClient.GetAsync("/api/OsDocument/DownloadOsDocument?documentId=999999")).StatusCode);
        // Another agency's unshared document also answers 404, the same as a missing one.
        Assert.Equal(HttpStatusCode.NotFound, (await lookerClient.GetAsync("/api/OsDocument/DownloadOsDocument?documentId=" + documentId)).StatusCode);
        (await lookerClient.PostAsync("/api/OsDocument/DeleteDocument", Form(("documentId", documentId.ToString())))).EnsureSuccessStatusCode();
        // The other agency's delete call returned success, yet the row remains: the refusal is
        // silent.
        Assert.True(_factory.WithContext(c => c.OsDocuments.Any(d => d.DocumentId == documentId)));

        (await ownerClient.PostAsJsonAsync("/api/OsDocument/SaveDocument", new { documentId, shared = true })).EnsureSuccessStatusCode();
        // Once the owner saves shared = true, the other agency can download the same bytes.
        Assert.Equal(new byte[] { 9, 9 }, await lookerClient.GetByteArrayAsync("/api/OsDocument/DownloadOsDocument?documentId=" + documentId));
        var shared = JsonNode.Parse(await lookerClient.GetStringAsync("/api/OsDocument/GetSharedDocuments"))!;
        // The shared list carries the owning agency's name alongside the filename.
        Assert.Equal(("policy.pdf", "Owning Agency"), ((string?)shared[0]!["filename"], (string?)shared[0]!["agencyName"]));
    }

    [Fact]
    public async Task DocumentIsAssignedToStandardsArchivedAndRestored()
    {
        var agency = _factory.AddAgency("Standards Agency");
        var user = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.LocalAdministrator, "standards");
        var client = _factory.ClientFor(user.Token);
        // Seeds one category with two public standards and one private standard. The agency is
        // made PublicCAA so the private standard should be left out of its offer.
        var (first, second) = _factory.WithContext(c =>
        {
            var category = new OsCategory { CategoryName = "Category 1: Board", CategoryOrder = 1, HelpText = "", Goal = new OsGoal { GoalText = "Goal", GoalOrder = 1 } };
            var standards = new[] { new OsStandard { Text = "Board minutes", ShortText = "1.1", HelpText = "", StandardOrder = 1, Category = category }, new OsStandard { Text = "Bylaws", ShortText = "1.2", HelpText = "", StandardOrder = 2, Category = category } };
            c.OsStandards.AddRange(standards);
            c.OsStandards.Add(new OsStandard { Text = "Private bylaws", ShortText = "1.2", HelpText = "", StandardOrder = 2, Category = category, Private = true });
            c.Agencies.Single(a => a.AgencyId == agency.AgencyId).OrganizationType = (int)OrganizationTypeEnum.PublicCAA;
            c.SaveChanges();
            // Standard ids are only assigned by SaveChanges, so they are read afterwards.
            return (standards[0].StandardId, standards[1].StandardId);
        });

        // The standard is assigned at upload time; the second is added through SaveDocument.
        int documentId = (int)(await Upload(client, "minutes.pdf", new byte[] { 1 }, standardId: first))["documentId"]!;
        (await client.PostAsJsonAsync("/api/OsDocument/SaveDocument", new { documentId, addStandardId = second, addStandardReferenceText = "page 2" })).EnsureSuccessStatusCode();
        var document = (await Documents(client, new { organizationalStandardsView = true, searchTerm = "nut" }))["documents"]![0]!;
        // standardText joins the short texts of both assignments ("1.1, 1.2"). The search term
        // "nut" is wrapped in mark tags inside the filename.
        Assert.Equal(("1.1, 1.2", "Assigned", "mi<mark>nut</mark>es.pdf"), ((string?)document["standardText"], (string?)document["statusText"], (string?)document["highlightedFilename"]));
        // A public agency is offered the public standards alone.
        Assert.Equal(new[] { "Board minutes", "Bylaws" }, (await Documents(client, new { organizationalStandardsView = true }))["standards"]!.AsArray().Select(s => (string?)s!["standardText"]));

        // Removing both standards leaves the document unassigned before it is archived.
        foreach (int standardId in new[] { first, second })
            (await client.PostAsJsonAsync("/api/OsDocument/SaveDocument", new { documentId, removeStandardId = standardId })).EnsureSuccessStatusCode();
        (await client.PostAsJsonAsync("/api/OsDocument/SaveDocument", new { documentId, archiveDocument = true })).EnsureSuccessStatusCode();
        // An archived document drops out of the default list and appears only when disposed = true
        // is asked for.
        Assert.Empty((await Documents(client, new { }))["documents"]!.AsArray());
        document = (await Documents(client, new { disposed = true }))["documents"]![0]!;
        // disposedBy shows the display name of the user who archived the document.
        Assert.Equal(("Unassigned", "Test LocalAdministrator"), ((string?)document["statusText"], (string?)document["disposedBy"]));
        // Exactly four log rows for this agency, checked in Id order. Any logging added to,
        // removed from or reordered within these steps changes this list.
        Assert.Equal(new[] { 6, 6, 7, 7 }, _factory.WithContext(c => c.OsTransLogs.Where(t => t.AgencyId == agency.AgencyId).OrderBy(t => t.Id).Select(t => t.TransTypeId).ToList()));

        (await client.PostAsJsonAsync("/api/OsDocument/SaveDocument", new { documentId, restoreDocument = true })).EnsureSuccessStatusCode();
        // Restoring puts the document back in the default list.
        Assert.Single((await Documents(client, new { }))["documents"]!.AsArray());
    }

    [Fact]
    public async Task DocumentIsMailedToTheUserAsAnAttachment()
    {
        var agency = _factory.AddAgency("Mailing Agency");
        var user = _factory.AddUserWithLogin(agency.AgencyId, UserTypeEnum.User, "mailme");
        var client = _factory.ClientFor(user.Token);
        // The UTF-8 bytes of "hello ECS" are uploaded, so the mail body can be checked against
        // their base64 form.
        int documentId = (int)(await Upload(client, "report.txt", "hello ECS"u8.ToArray()))["documentId"]!;

        var response = await client.PostAsync("/api/OsDocument/EmailOsDocument", Form(("documentId", documentId.ToString())));
        // The endpoint answers with a bare JSON boolean.
        Assert.True(await response.Content.ReadFromJsonAsync<bool>());
        // Exactly one mail reaches the user; the address follows from the login name given to
        // AddUserWithLogin.
        var mail = Assert.Single(_factory.MailsTo("mailme@example.org"));
        Assert.Contains("The document report.txt is attached.", mail);
        // The attachment is sent as application/octet-stream even for a .txt file.
        Assert.Contains("Content-Type: application/octet-stream; name=report.txt", mail);
        Assert.Contains(Convert.ToBase64String("hello ECS"u8.ToArray()), mail);
    }
}
