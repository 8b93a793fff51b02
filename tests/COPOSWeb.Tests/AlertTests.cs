/*
 * Each test seeds a fresh agency, a second agency, and a system administrator who is made the
 * first agency's program specialist. It then adds one agency alert and one specialist alert for
 * each of the two agencies. The tests call the alerts API through clients logged in as a local
 * administrator of the first agency or as that specialist. They read tables with _Table, change
 * flags with _Set, and check rows through the factory's context. The class fixture shares the
 * factory across every test in the class, so names carry a random suffix and lists that other
 * tests also fill are checked with Contains.
 */
using System.Net;
using System.Text.Json.Nodes;
using COPOSWeb.Enums;
using COPOSWeb.Repository;

namespace COPOSWeb.Tests;

/// <summary>
/// The alerts page (J57): the tables an agency user and a program specialist see, hiding an alert
/// and marking it worked.
/// </summary>
public class AlertTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    private readonly Agency _agency;
    private readonly Agency _otherAgency;
    /// <summary>
    /// Login of the specialist; Token is what ClientFor takes to build a client logged in as this
    /// user.
    /// </summary>
    private readonly (User User, Guid Token) _admin;
    /// <summary>
    /// Maps each seeded alert's text to the Id the database gave it on saving; the four texts
    /// differ, so ToDictionary can't meet a duplicate key.
    /// </summary>
    private readonly Dictionary<string, int> _alertIds;

    public AlertTests(CoposFactory factory)
    {
        _factory = factory;
        // The returned client is discarded; the call is made only for its effect on the factory
        // before any data is added.
        _factory.CreateClient();
        // Six hex characters of a new Guid keep agency names and logins distinct, since every test
        // runs this constructor against the one shared factory.
        string suffix = Guid.NewGuid().ToString("N")[..6];
        _agency = factory.AddAgency("Alerted Agency " + suffix);
        _otherAgency = factory.AddAgency("Other Agency " + suffix);
        _admin = factory.AddUserWithLogin(factory.AddAgency("State " + suffix).AgencyId, UserTypeEnum.SystemAdministrator, "specialist" + suffix);
        _alertIds = factory.WithContext(c =>
        {
            // Only the first agency gets this specialist, so the specialist's "My" table holds
            // "Specialist" but not "Other Specialist".
            c.Agencies.Single(a => a.AgencyId == _agency.AgencyId).SpecialistId = _admin.User.UserId;
            Alert Add(string text, int agencyId, AlertType type, bool specialist)
            {
                // Every alert starts neither worked nor hidden, so it sits in the active table
                // until a test changes a flag.
                var alert = new Alert { AgencyId = agencyId, AlertText = text, AlertType = (int)type, IsProgramSpecialistAlert = specialist, Worked = false, Hidden = false,
                    CreatedDate = DateTime.Now, WorkTypeId = (int)WorkTypeEnum.CSBG, Description = text + " description" };
                c.Alerts.Add(alert);
                return alert;
            }
            var alerts = new[] { Add("Own", _agency.AgencyId, AlertType.AgencyOsAlert, false), Add("Other", _otherAgency.AgencyId, AlertType.AgencyOsAlert, false),
                Add("Specialist", _agency.AgencyId, AlertType.MelbenexWorkPlanSubmitted, true), Add("Other Specialist", _otherAgency.AgencyId, AlertType.MelbenexWorkPlanSubmitted, true) };
            // Ids exist only after saving, which is why the dictionary is built after SaveChanges.
            c.SaveChanges();
            return alerts.ToDictionary(a => a.AlertText, a => a.Id);
        });
    }

    private static async Task<JsonNode> _Read(HttpResponseMessage response)
    {
        // Checking the status first turns an error response into a plain assertion failure instead
        // of a JSON parse error.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    private static async Task<List<string>> _Table(HttpClient client, string action, int? agencyId, bool mine, bool programSpecialist = false)
    {
        // mine goes out as MonitoredAgenciesOnly and a null agencyId as an empty field;
        // bool.ToString sends "True" or "False".
        var form = new Dictionary<string, string> { ["IsProgramSpecialistAlerts"] = programSpecialist.ToString(), ["MonitoredAgenciesOnly"] = mine.ToString(),
            ["AgencyId"] = agencyId?.ToString() ?? "", ["SortField"] = "createddate", ["SortDirection"] = "desc" };
        var table = await _Read(await client.PostAsync("/api/Alerts/" + action, new FormUrlEncodedContent(form)));
        // Only the alert texts are kept, in the order the server returns them, so a test can
        // compare them with an expected sequence.
        return table["alerts"]!.AsArray().Select(a => (string)a!["alertText"]!).ToList();
    }

    private static async Task _Set(HttpClient client, string action, int alertId, string flag, bool value)
    {
        var form = new Dictionary<string, string> { ["alertId"] = alertId.ToString(), [flag] = value.ToString() };
        // Only the status is checked, and an OK answer does not prove the flag changed; the
        // scoping test reads the row back for that reason.
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/Alerts/" + action, new FormUrlEncodedContent(form))).StatusCode);
    }

    [Fact]
    public async Task AgencyUserListsHidesAndWorksTheAgencysAlerts()
    {
        var client = _factory.ClientFor(_factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token);
        var model = await _Read(await client.GetAsync("/api/Alerts/GetAlertsViewModel"));
        // A local administrator gets the own-agency table only, neither the all-agencies view nor
        // the specialist view.
        Assert.Equal((_agency.AgencyId, true, false, false), ((int)model["agencyId"]!, (bool)model["myActiveAlertsVisible"]!, (bool)model["allActiveAlertsVisible"]!, (bool)model["isProgramSpecialistAlerts"]!));
        Assert.Equal(new[] { "Own" }, await _Table(client, "GetActiveAlerts", _agency.AgencyId, true));

        await _Set(client, "SetAlertHidden", _alertIds["Own"], "hidden", true);
        Assert.Empty(await _Table(client, "GetActiveAlerts", _agency.AgencyId, true));
        Assert.Equal(new[] { "Own" }, await _Table(client, "GetHiddenAlerts", _agency.AgencyId, true));

        await _Set(client, "SetAlertWorked", _alertIds["Own"], "worked", true);
        // Marking the hidden alert worked moves it from the hidden table to the worked table and
        // stamps a WorkedDate.
        Assert.Empty(await _Table(client, "GetHiddenAlerts", _agency.AgencyId, true));
        Assert.Equal(new[] { "Own" }, await _Table(client, "GetWorkedAlerts", _agency.AgencyId, true));
        Assert.NotNull(_factory.WithContext(c => c.Alerts.Single(a => a.Id == _alertIds["Own"]).WorkedDate));
    }

    // A local administrator sees the agency's returned equipment and vehicle disposal requests.
    [Fact]
    public async Task LocalAdministratorSeesReturnedDisposalRequests()
    {
        _factory.WithContext(c =>
        {
            foreach (var type in new[] { AlertType.AgencyEquipmentDisposalRequestReturned, AlertType.AgencyVehicleDisposalRequestReturned })
                c.Alerts.Add(new Alert { AgencyId = _agency.AgencyId, AlertText = type.ToString(), AlertType = (int)type, IsProgramSpecialistAlert = false, Worked = false, Hidden = false,
                    CreatedDate = DateTime.Now, WorkTypeId = (int)WorkTypeEnum.WAP, Description = "returned", RelatedRecordId = 7 });
            return c.SaveChanges();
        });
        // The client is given the WAP work type, which matches these alerts' WorkTypeId, while the
        // constructor's alerts are CSBG.
        var client = _factory.ClientFor(_factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token, (int)WorkTypeEnum.WAP);
        var alerts = await _Table(client, "GetActiveAlerts", _agency.AgencyId, true);
        // Contains keeps the check valid whatever else the table lists, such as the constructor's
        // Own alert.
        Assert.Contains("AgencyEquipmentDisposalRequestReturned", alerts);
        Assert.Contains("AgencyVehicleDisposalRequestReturned", alerts);
    }

    // Another agency's alerts are neither listed for nor changed by an agency user; a program
    // specialist sees the specialist alerts, its own agencies' under "My".
    [Fact]
    public async Task AlertsAreScopedToTheAgencyOrTheSpecialist()
    {
        var client = _factory.ClientFor(_factory.AddUserWithLogin(_agency.AgencyId, UserTypeEnum.LocalAdministrator, "local" + Guid.NewGuid().ToString("N")[..6]).Token);
        // Asking for another agency's alerts yields an empty table rather than an error.
        Assert.Empty(await _Table(client, "GetActiveAlerts", _otherAgency.AgencyId, true));
        Assert.Empty(await _Table(client, "GetActiveAlerts", _agency.AgencyId, true, programSpecialist: true));
        // The request still answers OK, so only the database read below shows the other agency's
        // alert stayed unhidden.
        await _Set(client, "SetAlertHidden", _alertIds["Other"], "hidden", true);
        Assert.False(_factory.WithContext(c => c.Alerts.Single(a => a.Id == _alertIds["Other"]).Hidden));

        var admin = _factory.ClientFor(_admin.Token);
        var model = await _Read(await admin.GetAsync("/api/Alerts/GetAlertsViewModel"));
        Assert.Equal((true, true), ((bool)model["isProgramSpecialistAlerts"]!, (bool)model["allActiveAlertsVisible"]!));
        // With mine set, the specialist gets only the alert of the agency it was made specialist
        // of. Without it, other agencies' specialist alerts appear too, including ones left by
        // other tests, hence Contains.
        Assert.Equal(new[] { "Specialist" }, await _Table(admin, "GetActiveAlerts", null, true, programSpecialist: true));
        Assert.Contains("Other Specialist", await _Table(admin, "GetActiveAlerts", null, false, programSpecialist: true));
    }
}
