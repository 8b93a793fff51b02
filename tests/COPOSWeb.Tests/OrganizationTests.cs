/*
 * Exercises the organisation pages' APIs over HTTP against one shared CoposFactory. Every test
 * makes a fresh agency and user so rows never cross between tests. Requests are sent as
 * url-encoded forms with bracketed DTO keys or as raw JSON, exactly as the pages post them. Each
 * must return 200, and its body is parsed as JSON. Server refusals are checked as 500 status
 * codes. Effects the responses don't show, such as transaction logs, vacancies, alerts and stored
 * counties, are read straight from the database through WithContext.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using Microsoft.AspNetCore.Hosting;

namespace COPOSWeb.Tests;

/// <summary>
/// Key staff, board members, subcontractors, vehicles and equipment, quality-control inspectors and
/// the organisation record, driven as the BoardAndKeyStaffManagement, VehicleEquipmentManagement
/// and QualityControlInspectors pages send their requests.
/// </summary>
public class OrganizationTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public OrganizationTests(CoposFactory factory)
    {
        _factory = factory;
        // Builds the host up front, before any test seeds rows through the factory.
        _factory.CreateClient();
    }

    /// <summary>
    /// With no agencyId, a new agency is made with a random six-character suffix; otherwise the
    /// user joins the given agency. The login gets a random eight-character name, so users never
    /// clash. The agency is re-read from the database, and the client is bound to the token and the
    /// requested work type (CSBG by default).
    /// </summary>
    private (Agency Agency, Guid Token, HttpClient Client) _User(UserTypeEnum userType, int workTypeId = (int)WorkTypeEnum.CSBG, int? agencyId = null)
    {
        var id = agencyId ?? _factory.AddAgency("Agency " + Guid.NewGuid().ToString("N")[..6]).AgencyId;
        var token = _factory.AddUserWithLogin(id, userType, "u" + Guid.NewGuid().ToString("N")[..8]).Token;
        return (_factory.WithContext(c => c.Agencies.Single(a => a.AgencyId == id)), token, _factory.ClientFor(token, workTypeId));
    }

    private static async Task<JsonElement> _Ok(Task<HttpResponseMessage> request)
    {
        var response = await request;
        // The response body is the assertion message, so a failing call shows the server's error
        // text.
        Assert.True(response.StatusCode == HttpStatusCode.OK, await response.Content.ReadAsStringAsync());
        // A zero-length body yields a default JsonElement instead of failing to parse, for
        // endpoints that return nothing.
        return response.Content.Headers.ContentLength == 0 ? default : await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    /// <summary>
    /// Every value goes through Convert.ToString, and null becomes "". So ("keyStaffId", 5) posts
    /// keyStaffId=5, and a Guid posts its string form. The "/api" prefix is added here.
    /// </summary>
    private static Task<HttpResponseMessage> _Form(HttpClient client, string url, params (string Key, object? Value)[] fields) =>
        client.PostAsync("/api" + url, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Key, Convert.ToString(f.Value) ?? ""))));

    private static Task<HttpResponseMessage> _Json(HttpClient client, string url, string json) =>
        client.PostAsync("/api" + url, new StringContent(json, Encoding.UTF8, "application/json"));

    /// <summary>
    /// Throws if the property is missing or is not an array, which makes a renamed field fail
    /// loudly.
    /// </summary>
    private static IEnumerable<JsonElement> _List(JsonElement model, string name) => model.GetProperty(name).EnumerateArray();

    [Fact]
    public async Task AgencyAddsEditsDisposesAndRestoresKeyStaff()
    {
        // Id 0 makes a new key staff member; an existing id edits that one. The bracketed keys
        // bind into the nested keyStaffDTO.
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator);
        (string, object?)[] Staff(int id, string jobTitle) => new (string, object?)[] { ("keyStaffDTO[keyStaffId]", id), ("keyStaffDTO[fname]", "Ann"), ("keyStaffDTO[lname]", "Lee"),
            ("keyStaffDTO[jobTitle]", jobTitle), ("keyStaffDTO[csbgRole]", "Lead"), ("keyStaffDTO[phone]", "555-123-4567"), ("keyStaffDTO[email]", "ann@example.org"),
            ("keyStaffDTO[extension]", "12"), ("keyStaffDTO[workTypeId]", "1"), ("userLoginGuid", token) };
        await _Ok(_Form(client, "/KeyStaffManagement/SaveKeyStaff", Staff(0, "Director")));
        // An empty agencyId still returns this user's own agency's staff, and the one save made
        // exactly one row.
        var staff = _List(await _Ok(client.GetAsync("/api/KeyStaffManagement/GetKeyStaffManagementViewModel?agencyId=")), "keyStaff").Single();
        var id = staff.GetProperty("keyStaffId").GetInt32();
        // phoneDisplay joins phone and extension: "555-123-4567" plus " Ext. 12".
        Assert.Equal("555-123-4567 Ext. 12", staff.GetProperty("phoneDisplay").GetString());

        await _Ok(_Form(client, "/KeyStaffManagement/SaveKeyStaff", Staff(id, "Chief")));
        var details = await _Ok(client.GetAsync($"/api/KeyStaffManagement/GetKeyStaffDetailsViewModel?keyStaffId={id}&agencyId=&userLoginGuid={token}"));
        Assert.Equal("Chief", details.GetProperty("keyStaff").GetProperty("jobTitle").GetString());

        // Disposing moves the row from keyStaff to disposedKeyStaff rather than deleting it.
        await _Ok(_Form(client, "/KeyStaffManagement/DisposeKeyStaff", ("keyStaffId", id), ("userLoginGuid", token)));
        var model = await _Ok(client.GetAsync("/api/KeyStaffManagement/GetKeyStaffManagementViewModel?agencyId="));
        Assert.Empty(_List(model, "keyStaff"));
        Assert.Single(_List(model, "disposedKeyStaff"));
        await _Ok(_Form(client, "/KeyStaffManagement/RestoreKeyStaff", ("keyStaffId", id), ("userLoginGuid", token)));
        Assert.Single(_List(await _Ok(client.GetAsync("/api/KeyStaffManagement/GetKeyStaffManagementViewModel?agencyId=")), "keyStaff"));
        // The exact message ids logged for this agency, in Id order, after the create, edit,
        // dispose and restore calls.
        Assert.Equal(new[] { 29, 36, 30, 38 }, _factory.WithContext(c => c.TransactionLogs.Where(l => l.AgencyId == agency.AgencyId).OrderBy(l => l.Id).Select(l => l.TransactionMsgId!.Value).ToArray()));
    }

    [Fact]
    public async Task KeyStaffOfAnotherAgencyAndPastTheMaximumAreRefused()
    {
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator);
        var other = _User(UserTypeEnum.LocalAdministrator);
        // Seeds ten key staff for the agency, the last one disposed, leaving nine active. The
        // return value only satisfies WithContext's Func.
        _factory.WithContext(c => { for (int i = 0; i < 10; i++) c.KeyStaffs.Add(new KeyStaff { AgencyId = agency.AgencyId, WorkTypeId = 1, Lname = "S" + i, Disposed = i == 9 ? 1 : 0 }); return c.SaveChanges(); });
        var disposedId = _factory.WithContext(c => c.KeyStaffs.Single(k => k.AgencyId == agency.AgencyId && k.Disposed == 1).EmployeeId);

        // Another agency's administrator cannot dispose this agency's key staff.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(other.Client, "/KeyStaffManagement/DisposeKeyStaff", ("keyStaffId", disposedId), ("userLoginGuid", other.Token))).StatusCode);
        // With no keyStaffId field the id binds as 0, so this adds a tenth active member.
        await _Ok(_Form(client, "/KeyStaffManagement/SaveKeyStaff", ("keyStaffDTO[lname]", "Tenth"), ("keyStaffDTO[workTypeId]", "1")));
        // An eleventh active member would pass the maximum of ten reported below, so it is
        // refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(client, "/KeyStaffManagement/SaveKeyStaff", ("keyStaffDTO[lname]", "Eleventh"), ("keyStaffDTO[workTypeId]", "1"))).StatusCode);
        // Restoring the disposed one would likewise make eleven active, so it is refused too.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(client, "/KeyStaffManagement/RestoreKeyStaff", ("keyStaffId", disposedId), ("userLoginGuid", token))).StatusCode);
        Assert.Equal(10, (await _Ok(client.GetAsync("/api/KeyStaffManagement/GetKeyStaffManagementViewModel?agencyId="))).GetProperty("maxKeyStaffPerAgency").GetInt32());
    }

    /// <summary>
    /// Opens one board vacancy per given sector, dated five months back, older than three months.
    /// hasPublicVacancyOlderThanThreeMonths relies on that age.
    /// </summary>
    private void _OpenSeats(int agencyId, params BoardSector[] sectors) => _factory.WithContext(c =>
    {
        foreach (var sector in sectors) c.BoardVacancies.Add(new BoardVacancy { AgencyId = agencyId, SectorId = (int)sector, StartDate = DateTime.Now.AddMonths(-5) });
        return c.SaveChanges();
    });

    /// <summary>
    /// The start date is posted as MM/dd/yyyy; the details view returns it in ISO form (checked
    /// below).
    /// </summary>
    private static (string, object?)[] _Member(int id, BoardSector sector, string? lname, Guid token) => new (string, object?)[] { ("boardMemberDTO[boardMemberId]", id),
        ("boardMemberDTO[fname]", "Bo"), ("boardMemberDTO[lname]", lname), ("boardMemberDTO[boardStartDate]", "01/15/2024"), ("boardMemberDTO[position]", "Chair"),
        ("boardMemberDTO[middleInitial]", ""), ("boardMemberDTO[sectorId]", (int)sector), ("boardMemberDTO[geographic]", ""), ("userLoginGuid", token) };

    [Fact]
    public async Task AgencyAddsEditsDisposesRestoresBoardMembersAndApprovesTheBoard()
    {
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator);
        // Two open seats: one public, one private.
        _OpenSeats(agency.AgencyId, BoardSector.Public, BoardSector.Private);
        var url = "/api/BoardManagement/GetBoardManagementViewModel?agencyId=&reportId=0";
        var model = await _Ok(client.GetAsync(url));
        Assert.True(model.GetProperty("canAddNewBoardMember").GetBoolean());
        Assert.Equal(2, _List(model, "boardHistories").Last().GetProperty("vacancyCount").GetInt32());
        Assert.True(_List(model, "boardHistories").Last().GetProperty("hasPublicVacancyOlderThanThreeMonths").GetBoolean());

        await _Ok(_Form(client, "/BoardManagement/SaveBoardMember", _Member(0, BoardSector.Public, "Smith", token)));
        model = await _Ok(client.GetAsync(url));
        var id = _List(model, "publicBoardMembers").Single().GetProperty("boardMemberId").GetInt32();
        // Filling the public seat leaves one vacancy in total and none public.
        Assert.Equal((1, 0), (_List(model, "boardHistories").Last().GetProperty("vacancyCount").GetInt32(), _List(model, "boardHistories").Last().GetProperty("publicVacancyCount").GetInt32()));
        // Of the three sectors listed, only the second still shows a vacancy.
        Assert.Equal(new[] { false, true, false }, _List(model, "sectors").Select(s => s.GetProperty("hasVacancy").GetBoolean()));
        var details = await _Ok(client.GetAsync($"/api/BoardManagement/GetBoardMemberDetailsViewModel?boardMemberId={id}&agencyId=&userLoginGuid={token}"));
        Assert.StartsWith("2024-01-15", details.GetProperty("boardMember").GetProperty("boardStartDate").GetString());

        // Moving to the private sector takes its seat and frees the public one.
        await _Ok(_Form(client, "/BoardManagement/SaveBoardMember", _Member(id, BoardSector.Private, "Smyth", token)));
        model = await _Ok(client.GetAsync(url));
        Assert.Equal("Smyth", _List(model, "privateBoardMembers").Single().GetProperty("lname").GetString());
        // After the move to private, the public seat is open again and the private one is taken.
        Assert.Equal((1, 0), (_List(model, "boardHistories").Last().GetProperty("publicVacancyCount").GetInt32(), _List(model, "boardHistories").Last().GetProperty("privateVacancyCount").GetInt32()));

        await _Ok(_Form(client, "/BoardManagement/DisposeBoardMember", ("boardMemberId", id), ("userLoginGuid", token)));
        model = await _Ok(client.GetAsync(url));
        // A disposed member stays listed with disposed true, and its seat counts as vacant again
        // (two vacancies).
        Assert.True(_List(model, "privateBoardMembers").Single().GetProperty("disposed").GetBoolean());
        Assert.Equal(2, _List(model, "boardHistories").Last().GetProperty("vacancyCount").GetInt32());
        // Restoring with a sectorId seats the member in that sector, here the public seat freed
        // earlier.
        await _Ok(_Form(client, "/BoardManagement/RestoreBoardMember", ("boardMemberId", id), ("sectorId", (int)BoardSector.Public), ("userLoginGuid", token)));
        Assert.False(_List(await _Ok(client.GetAsync(url)), "publicBoardMembers").Single().GetProperty("disposed").GetBoolean());

        // This model was read before approval, so it still shows the board unapproved.
        Assert.False(model.GetProperty("boardAndKeyStaffApproved").GetBoolean());
        await _Ok(_Form(client, "/BoardManagement/ApproveBoardAndKeyStaff", ("agencyId", ""), ("reportId", 0), ("initials", "TL")));
        model = await _Ok(client.GetAsync(url));
        Assert.True(model.GetProperty("boardAndKeyStaffApproved").GetBoolean());
        // The approver text ends with the posted initials in brackets: "TL" gives "(TL)".
        Assert.EndsWith("(TL)", model.GetProperty("boardAndKeyStaffApprovedBy").GetString());
    }

    [Fact]
    public async Task BoardMemberWithoutSeatOrLastNameIsRefusedAndOnlySomeMayApprove()
    {
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator);
        _OpenSeats(agency.AgencyId, BoardSector.Public);
        // No low-income seat was ever opened, so saving a member there is refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(client, "/BoardManagement/SaveBoardMember", _Member(0, BoardSector.LowIncome, "Smith", token))).StatusCode);
        // An empty last name is refused even for a sector with an open seat.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(client, "/BoardManagement/SaveBoardMember", _Member(0, BoardSector.Public, "", token))).StatusCode);
        await _Ok(_Form(client, "/BoardManagement/SaveBoardMember", _Member(0, BoardSector.Public, "Smith", token)));
        var id = _factory.WithContext(c => c.BoardMembers.Single(m => m.AgencyId == agency.AgencyId).BoardMemberId);
        await _Ok(_Form(client, "/BoardManagement/DisposeBoardMember", ("boardMemberId", id), ("userLoginGuid", token)));
        // Only a public seat exists, so restoring into the private sector is refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(client, "/BoardManagement/RestoreBoardMember", ("boardMemberId", id), ("sectorId", (int)BoardSector.Private), ("userLoginGuid", token))).StatusCode);

        // A plain user of the same agency is told it cannot approve, and an approval attempt is
        // refused.
        var user = _User(UserTypeEnum.User, agencyId: agency.AgencyId);
        Assert.False((await _Ok(user.Client.GetAsync("/api/BoardManagement/GetBoardManagementViewModel?agencyId=&reportId=0"))).GetProperty("canApproveBoardAndKeyStaff").GetBoolean());
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(user.Client, "/BoardManagement/ApproveBoardAndKeyStaff", ("reportId", 0), ("initials", "X"))).StatusCode);
        // An AggregateReadonly user of the agency is reported as having no permissions on this
        // page.
        var readOnly = _User(UserTypeEnum.AggregateReadonly, agencyId: agency.AgencyId);
        Assert.False((await _Ok(readOnly.Client.GetAsync("/api/BoardManagement/GetBoardManagementViewModel?agencyId=&reportId=0"))).GetProperty("userHasPermissions").GetBoolean());
    }

    [Fact]
    public async Task WapAgencyAddsEditsDisposesAndRestoresASubcontractor()
    {
        // Subcontractors are used here under the WAP work type, so the client is bound to it.
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator, (int)WorkTypeEnum.WAP);
        // A funding source flagged ForSubContractors, so it is offered in the subcontractor
        // model's fundingSources list.
        var fundingSourceId = _factory.WithContext(c => { var f = new FundingSource { WorkTypeId = 2, Name = "DOE", ForSubContractors = true }; c.FundingSources.Add(f); c.SaveChanges(); return f.Id; });
        // In the $$ raw strings, {{ }} interpolates, while single braces stay literal JSON.
        await _Ok(_Json(client, "/SubContractorManagement/SaveSubContractor",
            $$"""{"id":0,"name":"Roofs Inc","servicesProvided":"Roofing","minorityOwned":true,"email":"r@example.org","fundingSourceIds":[{{fundingSourceId}}],"hics":[{"hicNumber":"123456","hicExpiration":"2030-01-01"}]}"""));
        var model = await _Ok(client.GetAsync("/api/SubContractorManagement/GetSubContractorManagementViewModel?agencyId="));
        var contractor = _List(model, "subContractors").Single();
        // hicNumberDisplay prefixes "PA" to the stored number: "123456" shows as "PA123456".
        Assert.Equal("PA123456", contractor.GetProperty("hics")[0].GetProperty("hicNumberDisplay").GetString());
        Assert.Equal(fundingSourceId, _List(model, "fundingSources").Single().GetProperty("id").GetInt32());
        var id = contractor.GetProperty("id").GetInt32();

        // Saving with empty hics and fundingSourceIds clears both lists, not just the name.
        await _Ok(_Json(client, "/SubContractorManagement/SaveSubContractor", $$"""{"id":{{id}},"name":"Roofs LLC","servicesProvided":"Roofing","minorityOwned":false,"email":"r@example.org","fundingSourceIds":[],"hics":[]}"""));
        contractor = _List(await _Ok(client.GetAsync("/api/SubContractorManagement/GetSubContractorManagementViewModel?agencyId=")), "subContractors").Single();
        Assert.Equal(("Roofs LLC", 0, 0), (contractor.GetProperty("name").GetString(), contractor.GetProperty("hics").GetArrayLength(), contractor.GetProperty("fundingSourceIds").GetArrayLength()));

        await _Ok(_Form(client, "/SubContractorManagement/DisposeSubContractor", ("subContractorId", id)));
        Assert.True(_List(await _Ok(client.GetAsync("/api/SubContractorManagement/GetSubContractorManagementViewModel?agencyId=")), "subContractors").Single().GetProperty("disposed").GetBoolean());
        await _Ok(_Form(client, "/SubContractorManagement/RestoreSubContractor", ("subContractorId", id)));
        Assert.False(_List(await _Ok(client.GetAsync("/api/SubContractorManagement/GetSubContractorManagementViewModel?agencyId=")), "subContractors").Single().GetProperty("disposed").GetBoolean());
        // An administrator of another WAP agency cannot dispose this subcontractor.
        var other = _User(UserTypeEnum.LocalAdministrator, (int)WorkTypeEnum.WAP);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(other.Client, "/SubContractorManagement/DisposeSubContractor", ("subContractorId", id))).StatusCode);
    }

    [Fact]
    public async Task AgencySavesDisposesAndRestoresAQualityControlInspector()
    {
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator, (int)WorkTypeEnum.WAP);
        await _Ok(_Json(client, "/QualityControlInspector/SaveQualityControlInspector",
            """{"id":0,"firstName":"Quinn","lastName":"Case","qciNo":"1234567","certDate":"2024-01-01","endDate":"2027-01-01","email":"q@example.org","notes":"","disposed":false}"""));
        var inspector = _List(await _Ok(client.GetAsync("/api/QualityControlInspector/GetQualityControlInspectorViewModel")), "qualityControlInspectors").Single();
        // The inspector's end date is not flagged as out of range.
        Assert.Equal(("1234567", false), (inspector.GetProperty("qciNo").GetString(), inspector.GetProperty("endDateOutOfRange").GetBoolean()));
        var id = inspector.GetProperty("id").GetInt32();

        await _Ok(_Json(client, "/QualityControlInspector/SetQualityControlInspectorDisposed", $$"""{"id":{{id}},"disposed":true}"""));
        var model = await _Ok(client.GetAsync("/api/QualityControlInspector/GetQualityControlInspectorViewModel"));
        // After disposal the inspector moves to the disposed list. A local administrator is not
        // shown the agency column.
        Assert.Equal((0, 1, false), (model.GetProperty("qualityControlInspectors").GetArrayLength(), model.GetProperty("disposedQualityControlInspectors").GetArrayLength(), model.GetProperty("showAgencyColumn").GetBoolean()));
        await _Ok(_Json(client, "/QualityControlInspector/SetQualityControlInspectorDisposed", $$"""{"id":{{id}},"disposed":false}"""));
        Assert.Single(_List(await _Ok(client.GetAsync("/api/QualityControlInspector/GetQualityControlInspectorViewModel")), "qualityControlInspectors"));
    }

    /// <summary>
    /// Seeds one funding source, two equipment disposal reasons (one keeping the record, one
    /// HardDelete), a vehicle reason marked as a transfer, and a vehicle type. The random suffix
    /// gives the funding source a distinct name on each call within the shared database.
    /// </summary>
    private (int FundingSourceId, int KeepReasonId, int DeleteReasonId, int VehicleReasonId, int VehicleTypeId) _VehicleEquipmentLookups() => _factory.WithContext(c =>
    {
        var fundingSource = new FundingSource { WorkTypeId = 2, Name = "DOE " + Guid.NewGuid().ToString("N")[..4], ForVehicleEquipment = true };
        var keep = new EquipmentDisposalReason { WorkTypeId = 2, Name = "Sold" };
        var delete = new EquipmentDisposalReason { WorkTypeId = 2, Name = "Entered in error", HardDelete = true };
        var vehicleReason = new VehicleDisposalReason { WorkTypeId = 2, Name = "Transferred", TransferredToAnotherAgency = true };
        var vehicleType = new VehicleType { Name = "Van" };
        c.AddRange(fundingSource, keep, delete, vehicleReason, vehicleType);
        c.SaveChanges();
        return (fundingSource.Id, keep.Id, delete.Id, vehicleReason.Id, vehicleType.Id);
    });

    /// <summary>
    /// Posts the view's sort and visibility settings. Disposed equipment and vehicles are included.
    /// An empty equipment sort column falls back to the default the model reports. Vehicles are
    /// sorted by Make, descending.
    /// </summary>
    private static Task<JsonElement> _Inventory(HttpClient client) => _Ok(_Form(client, "/VehicleEquipmentManagement/GetVehicleEquipmentManagementViewModel",
        ("equipmentSortColumn", ""), ("equipmentSortDirection", "asc"), ("disposedEquipmentVisible", "true"), ("vehicleSortColumn", "Make"), ("vehicleSortDirection", "desc"), ("disposedVehiclesVisible", "true")));

    [Fact]
    public async Task AgencyAddsEditsAndDisposesEquipmentWhichAnAdministratorApprovesAndItIsRestored()
    {
        var lookups = _VehicleEquipmentLookups();
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator, (int)WorkTypeEnum.WAP);
        var admin = _User(UserTypeEnum.SystemAdministrator, (int)WorkTypeEnum.WAP);
        // Numbers are posted as strings, as the page sends them; "1,234.50" comes back as 1234.50.
        // A null reasonId interpolates as "", so no disposal reason is set.
        string Equipment(int id, string description, object? reasonId = null) => $$"""{"id":{{id}},"dateAquired":"2023-05-01","melbenexSticker":"M-1","mfgSerial":"S1","contractNumber":"C1","doeAward":"D1","fundingSourceIds":["{{lookups.FundingSourceId}}"],"acquisitionCost":"1,234.50","description":"{{description}}","conditionId":"2","comments":"","disposalDate":"2024-02-01","disposalReasonId":"{{reasonId}}","salePrice":""}""";
        await _Ok(_Json(client, "/VehicleEquipmentManagement/SaveEquipment", Equipment(0, "Blower door")));
        var model = await _Inventory(client);
        var item = _List(model, "equipment").Single();
        var id = item.GetProperty("id").GetInt32();
        // conditionId "2" is displayed as "Good". The empty sort column fell back to
        // "DateAquired".
        Assert.Equal((1234.50m, "Good", "DateAquired"), (item.GetProperty("acquisitionCost").GetDecimal(), item.GetProperty("conditionDisplay").GetString(), model.GetProperty("defaultEquipmentSortColumn").GetString()));
        await _Ok(_Json(client, "/VehicleEquipmentManagement/SaveEquipment", Equipment(id, "Blower door kit")));
        Assert.Equal("Blower door kit", _List(await _Inventory(client), "equipment").Single().GetProperty("description").GetString());

        // Requesting disposal with a keeping reason moves the item from equipment into
        // pendingDisposalRecords until it is approved.
        await _Ok(_Json(client, "/VehicleEquipmentManagement/RequestEquipmentDisposal", Equipment(id, "Blower door kit", lookups.KeepReasonId)));
        model = await _Inventory(client);
        Assert.Equal(("Sold", 0), (_List(model, "pendingDisposalRecords").Single().GetProperty("disposalReason").GetString(), model.GetProperty("equipment").GetArrayLength()));
        // The agency's own administrator cannot approve the disposal; the system administrator
        // below can.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Json(client, "/VehicleEquipmentManagement/ProcessEquipmentDisposal", $$"""{"equipmentId":{{id}},"approve":true,"comments":""}""")).StatusCode);
        Assert.True((await _Inventory(admin.Client)).GetProperty("allAgencies").GetBoolean());
        await _Ok(_Json(admin.Client, "/VehicleEquipmentManagement/ProcessEquipmentDisposal", $$"""{"equipmentId":{{id}},"approve":true,"comments":""}"""));
        // After approval the item is listed as disposed, with its reason's name.
        Assert.Equal("Sold", _List(await _Inventory(client), "disposedEquipment").Single().GetProperty("disposalReasonDisplay").GetString());

        await _Ok(_Json(client, "/VehicleEquipmentManagement/RestoreEquipment", $$"""{"equipmentId":{{id}}}"""));
        model = await _Inventory(client);
        Assert.Equal((1, 0), (model.GetProperty("equipment").GetArrayLength(), model.GetProperty("disposedEquipment").GetArrayLength()));
        // Approving marked the disposal-request alert for this equipment as worked.
        Assert.True(_factory.WithContext(c => c.Alerts.Single(a => a.RelatedRecordId == id && a.AlertType == (int)AlertType.MelbenexEquipmentDisposalRequestSubmitted).Worked!.Value));
    }

    [Fact]
    public async Task DeniedVehicleDisposalReturnsToTheAgencyAndAHardDeleteReasonRemovesTheRecord()
    {
        var lookups = _VehicleEquipmentLookups();
        var (agency, token, client) = _User(UserTypeEnum.LocalAdministrator, (int)WorkTypeEnum.WAP);
        var admin = _User(UserTypeEnum.SystemAdministrator, (int)WorkTypeEnum.WAP);
        // A vehicle whose disposal reason is the transfer reason, carrying the receiving agency's
        // name.
        string Vehicle(int id, string make) => $$"""{"id":{{id}},"approvalDate":"2023-01-01","purchaseDate":"2023-02-01","leaseDate":null,"title":"T1","vin":"VIN1","make":"{{make}}","year":"2022","currentFundingSourceIds":["{{lookups.FundingSourceId}}"],"originalFundingSourceIds":[],"dealer":"D","melbenexLien":true,"melbenexTitle":false,"conditionId":"1","vehicleTypeId":"{{lookups.VehicleTypeId}}","cost":"25,000","doeAwardNumber":"A1","costars":true,"bid":false,"programVehicleUse":"Crew","comments":"","disposalDate":"2024-03-01","disposalReasonId":"{{lookups.VehicleReasonId}}","agencyReceivingTransfer":"Other Agency"}""";
        await _Ok(_Json(client, "/VehicleEquipmentManagement/SaveVehicle", Vehicle(0, "Ford")));
        await _Ok(_Json(client, "/VehicleEquipmentManagement/SaveVehicle", Vehicle(0, "Dodge")));
        var vehicles = _List(await _Inventory(client), "vehicles").ToList();
        // Sorting by Make, descending, puts Ford ahead of Dodge.
        Assert.Equal(new[] { "Ford", "Dodge" }, vehicles.Select(v => v.GetProperty("make").GetString()));
        Assert.Equal(("Van", 25000m), (vehicles[0].GetProperty("typeDisplay").GetString(), vehicles[0].GetProperty("cost").GetDecimal()));
        var id = vehicles[0].GetProperty("id").GetInt32();

        await _Ok(_Json(client, "/VehicleEquipmentManagement/RequestVehicleDisposal", Vehicle(id, "Ford")));
        await _Ok(_Json(admin.Client, "/VehicleEquipmentManagement/ProcessVehicleDisposal", $$"""{"vehicleId":{{id}},"approve":false,"comments":"Add the title"}"""));
        // A denied request returns the vehicle to the agency's active list (both vehicles still
        // active). The admin's comment is stored on the returned-request alert.
        Assert.Equal(2, (await _Inventory(client)).GetProperty("vehicles").GetArrayLength());
        Assert.Equal("Add the title", _factory.WithContext(c => c.Alerts.Single(a => a.RelatedRecordId == id && a.AlertType == (int)AlertType.AgencyVehicleDisposalRequestReturned).Description));

        await _Ok(_Json(client, "/VehicleEquipmentManagement/RequestVehicleDisposal", Vehicle(id, "Ford")));
        await _Ok(_Json(admin.Client, "/VehicleEquipmentManagement/ProcessVehicleDisposal", $$"""{"vehicleId":{{id}},"approve":true,"comments":""}"""));
        var model = await _Inventory(client);
        Assert.Equal(("Transferred", "Other Agency"), (_List(model, "disposedVehicles").Single().GetProperty("disposalReasonDisplay").GetString(), _List(model, "disposedVehicles").Single().GetProperty("agencyReceivingTransfer").GetString()));
        // Once a vehicle is disposed, a new disposal request for it is refused.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Json(client, "/VehicleEquipmentManagement/RequestVehicleDisposal", Vehicle(id, "Ford"))).StatusCode);

        // The same reason is switched to HardDelete, so approving the Dodge's disposal removes its
        // row entirely instead of marking it disposed.
        _factory.WithContext(c => { c.VehicleDisposalReasons.Single(r => r.Id == lookups.VehicleReasonId).HardDelete = true; return c.SaveChanges(); });
        var dodge = vehicles[1].GetProperty("id").GetInt32();
        await _Ok(_Json(client, "/VehicleEquipmentManagement/RequestVehicleDisposal", Vehicle(dodge, "Dodge")));
        await _Ok(_Json(admin.Client, "/VehicleEquipmentManagement/ProcessVehicleDisposal", $$"""{"vehicleId":{{dodge}},"approve":true,"comments":""}"""));
        Assert.False(_factory.WithContext(c => c.Vehicles.Any(v => v.Id == dodge)));
    }

    [Fact]
    public async Task AdministratorSavesAnOrganizationWithCountiesAndLogoThenDisposesAndRestoresIt()
    {
        // A per-test folder for DirectoryRoot, where uploaded logos are written.
        var root = Path.Combine(Path.GetTempPath(), "copos-org-" + Guid.NewGuid().ToString("N")[..8]);
        // A derived factory with one extra setting. It keeps the base configuration and so the
        // same database, which lets the test keep reading rows through _factory.
        using var factory = _factory.WithWebHostBuilder(b => b.UseSetting("DirectoryRoot", root));
        var admin = _User(UserTypeEnum.SystemAdministrator);
        // This client comes from the derived factory rather than ClientFor, so the login cookie is
        // set by hand.
        var client = factory.CreateClient(new Microsoft.AspNetCore.Mvc.Testing.WebApplicationFactoryClientOptions { HandleCookies = false });
        client.DefaultRequestHeaders.Add("Cookie", "utoken=" + admin.Token);
        var counties = _factory.WithContext(c => { var a = new County { CountyName = "Adams" }; var b = new County { CountyName = "Berks" }; c.Counties.AddRange(a, b); c.SaveChanges(); return new[] { a.CountyId, b.CountyId }; });
        // Three sectors of four seats each make twelve. A maximum of 13 fails the sector-sum rule
        // and 12 passes.
        string Agency(int id, int max) => $$"""{"agencyId":{{id}},"agencyName":"New Org","shortText":"NO","lastReportId":9,"selectedWorkTypes":[{"workTypeId":1}],"maxBoardMembers":{{max}},"publicBoardMembers":4,"privateBoardMembers":4,"lowIncomeBoardMembers":4,"agencyCounties":[{"countyId":{{counties[0]}},"workTypeId":1}]}""";

        // The rule failure still answers 200, with the reason in the message field.
        var failed = await _Ok(_Json(client, "/OrganizationManagement/SaveOrganization", Agency(0, 13)));
        Assert.Equal("The sum of the three sectors must equal board membership as established in the bylaws.", failed.GetProperty("message").GetString());
        var saved = await _Ok(_Json(client, "/OrganizationManagement/SaveOrganization", Agency(0, 12)));
        var id = saved.GetProperty("agencyId").GetInt32();
        // Saving with twelve board seats opens twelve vacancies, none with an end date.
        Assert.Equal(12, _factory.WithContext(c => c.BoardVacancies.Count(v => v.AgencyId == id && v.EndDate == null)));

        // SaveCounties replaces the agency's counties: Adams is swapped for Berks.
        await _Ok(_Json(client, "/OrganizationManagement/SaveCounties", $$"""{"agencyId":{{id}},"agencyCounties":[{"countyId":{{counties[1]}},"workTypeId":1}]}"""));
        var logo = new MultipartFormDataContent { { new StringContent(id.ToString()), "agencyId" }, { new ByteArrayContent(new byte[] { 1, 2, 3 }), "logo", "logo.png" } };
        await _Ok(client.PostAsync("/api/OrganizationManagement/UploadLogo", logo));
        var model = await _Ok(client.GetAsync($"/api/OrganizationManagement/GetOrganizationManagementViewModel?agencyId={id}"));
        Assert.Equal(counties[1], _List(model.GetProperty("agency"), "agencyCounties").Single().GetProperty("countyId").GetInt32());
        Assert.Equal("Berks", _List(model.GetProperty("agency"), "agencyCounties").Single().GetProperty("countyName").GetString());
        Assert.Equal($"/Uploads/Agency_Logos/{id}/logo.png", model.GetProperty("logoUrl").GetString());
        Assert.Equal(new byte[] { 1, 2, 3 }, await client.GetByteArrayAsync(model.GetProperty("logoUrl").GetString()));
        // The logo is written under DirectoryRoot/wwwroot and served back at the logoUrl path.
        Assert.True(File.Exists(Path.Combine(root, "wwwroot", "Uploads", "Agency_Logos", id.ToString(), "logo.png")));

        await _Ok(_Form(client, "/OrganizationManagement/DisposeOrganization", ("agencyId", id)));
        Assert.Contains(_List(await _Ok(client.GetAsync("/api/OrganizationManagement/GetOrganizationManagementViewModel")), "disposedAgencies"), a => a.GetProperty("agencyId").GetInt32() == id);
        await _Ok(_Form(client, "/OrganizationManagement/RestoreOrganization", ("agencyId", id)));
        Assert.DoesNotContain(_List(await _Ok(client.GetAsync("/api/OrganizationManagement/GetOrganizationManagementViewModel")), "disposedAgencies"), a => a.GetProperty("agencyId").GetInt32() == id);
        // The organisation's own local administrator cannot dispose it.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Form(_User(UserTypeEnum.LocalAdministrator, agencyId: id).Client, "/OrganizationManagement/DisposeOrganization", ("agencyId", id))).StatusCode);
        // A local administrator of another agency cannot change this agency's counties.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Json(_User(UserTypeEnum.LocalAdministrator).Client, "/OrganizationManagement/SaveCounties", $$"""{"agencyId":{{id}},"agencyCounties":[]}""")).StatusCode);
        // The refused call left the stored county unchanged.
        Assert.Equal(counties[1], _factory.WithContext(c => c.AgencyCounties.Single(a => a.AgencyId == id).CountyId));
        // Only reached when every assertion passed, so a failing run leaves the folder behind.
        Directory.Delete(root, true);
    }
}
