/*
 * Drives the work plan allocation API end to end over HTTP. The constructor seeds two agencies
 * that take CSBG, a local administrator in the first, a system administrator in a separate agency,
 * and a CSBG report with one budget item, then keeps an administrator client bound to that report.
 * _AddAllocation posts an allocation and then each agency amount in turn, reading the management
 * model back after every call, so each test starts from a known allocation. The tests then check
 * totals and their messages, release and its alerts, what an agency user may see or change, and
 * the WAP contract number and period shown on a production plan.
 */
using System.Net;
using System.Net.Http.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.WorkPlanAllocation;

namespace COPOSWeb.Tests;

/// <summary>
/// Each test gets a CSBG report with two CSBG agencies (each with a local administrator) and a
/// system administrator of a third agency.
/// </summary>
public class WorkPlanAllocationTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;
    /// <summary>
    /// Set in the constructor. xUnit builds a new instance for each test while sharing the one
    /// factory, so each test gets its own agencies and report in a shared store.
    /// </summary>
    private readonly int _reportId, _firstAgencyId, _secondAgencyId;
    private readonly Guid _adminToken, _agencyToken;
    private readonly HttpClient _admin;

    public WorkPlanAllocationTests(CoposFactory factory)
    {
        _factory = factory;
        // A six-character random suffix keeps agency and user names distinct between tests that
        // share the factory's store.
        string suffix = Guid.NewGuid().ToString("N")[..6];
        _firstAgencyId = factory.AddAgency("First " + suffix).AgencyId;
        _secondAgencyId = factory.AddAgency("Second " + suffix).AgencyId;
        _agencyToken = factory.AddUserWithLogin(_firstAgencyId, UserTypeEnum.LocalAdministrator, "agency" + suffix).Token;
        // This third agency is given no CSBG work type here, unlike the two agencies the
        // allocations are split between.
        _adminToken = factory.AddUserWithLogin(factory.AddAgency("State " + suffix).AgencyId, UserTypeEnum.SystemAdministrator, "admin" + suffix).Token;
        _reportId = factory.WithContext(c =>
        {
            var report = new Report { Name = "CSBG 2025", StartDate = new DateTime(2025, 1, 1), WorkTypeId = (int)WorkTypeEnum.CSBG, CurrentQuarter = 1 };
            c.Reports.Add(report);
            c.AgencyWorkTypes.AddRange(new AgencyWorkType { AgencyId = _firstAgencyId, WorkTypeId = (int)WorkTypeEnum.CSBG }, new AgencyWorkType { AgencyId = _secondAgencyId, WorkTypeId = (int)WorkTypeEnum.CSBG });
            // Saved before the budget item is added so that report.ReportId holds the generated
            // key the item needs.
            c.SaveChanges();
            c.BudgetItems.Add(new BudgetItem { ReportId = report.ReportId, Text = "Salaries", EsaText = "", EsaCssClassName = "", FormLevel = 1, Order = 1 });
            c.SaveChanges();
            return report.ReportId;
        });
        // The default client for _Post: the administrator's token, scoped to this report.
        _admin = factory.ClientFor(_adminToken, reportId: _reportId);
    }

    /// <summary>
    /// Fails the test unless the response is 200, then reads the management view model; the
    /// null-forgiving operator assumes a non-empty body.
    /// </summary>
    private static async Task<WorkPlanAllocationManagementViewModel> _Read(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<WorkPlanAllocationManagementViewModel>())!;
    }

    /// <summary>
    /// Posts a JSON body to a WorkPlanAllocation action; with no client given, the call is made as
    /// the system administrator.
    /// </summary>
    private Task<HttpResponseMessage> _Post(string action, object dto, HttpClient? client = null) => (client ?? _admin).PostAsJsonAsync("/api/WorkPlanAllocation/" + action, dto);

    /// <summary>
    /// Creates an allocation titled "CSBG Base", then sets each agency amount in the given order
    /// and returns the allocation as the last response shows it, so Total and TotalValid reflect
    /// every amount set.
    /// </summary>
    private async Task<WorkPlanAllocationViewModel> _AddAllocation(int amount, params (int AgencyId, int Amount)[] agencyAmounts)
    {
        // No WorkPlanAllocationId is sent, so this call creates the allocation rather than
        // updating one.
        var model = await _Read(await _Post("UpdateWorkPlanAllocation", new UpdateWorkPlanAllocationDTO { ReportId = _reportId, Title = "CSBG Base", Amount = amount }));
        // The new id is taken as the last allocation of the single work plan, so the helper relies
        // on the report having exactly one work plan and the new allocation being listed last.
        int id = model.WorkPlans.Single().WorkPlanAllocations.Last().WorkPlanAllocationId;
        foreach (var (agencyId, agencyAmount) in agencyAmounts)
            model = await _Read(await _Post("UpdateWorkPlanAllocationAgencyAmount", new UpdateWorkPlanAllocationAgencyAmountDTO { WorkPlanAllocationId = id, AgencyId = agencyId, Amount = agencyAmount }));
        return model.WorkPlans.Single().WorkPlanAllocations.Single(a => a.WorkPlanAllocationId == id);
    }

    [Fact]
    public async Task AdministratorAllocatesToTwoAgenciesAndReleasesToThemWhoseBudgetsThenUseIt()
    {
        // 6000 + 4000 equals the 10000 allocation, so TotalValid is true while the allocation is
        // still unreleased.
        var allocation = await _AddAllocation(10000, (_firstAgencyId, 6000), (_secondAgencyId, 4000));
        Assert.Equal((10000, true, false), (allocation.Total, allocation.TotalValid, allocation.ReleasedToAgencies));
        // Releasing names this allocation; afterwards the first agency's total is its 6000 share
        // and its status is Not Started.
        var model = await _Read(await _Post("SubmitWorkPlanToAgencies", new SubmitWorkPlanToAgenciesDTO { ReportId = _reportId, AllocationId = allocation.WorkPlanAllocationId }));
        var plan = model.WorkPlans.Single();
        Assert.True(plan.WorkPlanAllocations.Single().ReleasedToAgencies);
        Assert.Equal(6000, plan.Totals.Single(t => t.AgencyId == _firstAgencyId).Total);
        Assert.Equal("Not Started", plan.WorkPlanAllocations.Single().AgencyAmounts.Single(a => a.AgencyId == _firstAgencyId).StatusHtml);
        // Two agencies received amounts, and two availability alerts are expected for the report.
        Assert.Equal(2, _factory.WithContext(c => c.Alerts.Count(a => a.ReportId == _reportId && a.AlertType == (int)AlertType.AgencyWorkPlanAvailableAlert)));
        // The first agency's own user reads its active alerts through a form post, newest first.
        var alerts = await _factory.ClientFor(_agencyToken, reportId: _reportId).PostAsync("/api/Alerts/GetActiveAlerts", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["AgencyId"] = _firstAgencyId.ToString(), ["MonitoredAgenciesOnly"] = "true", ["SortField"] = "createddate", ["SortDirection"] = "desc" }));
        Assert.Contains("\"alertText\":\"Work Plan Available\"", await alerts.Content.ReadAsStringAsync());

        // GetBudgetViewModel identifies the caller by the userLoginGuid form field, so a plain
        // client is used; the agency's 6000 share becomes its AllocationAmount.
        var budget = await _factory.CreateClient().PostAsync("/api/WorkPlan/GetBudgetViewModel", new FormUrlEncodedContent(new Dictionary<string, string> { ["reportId"] = _reportId.ToString(), ["userLoginGuid"] = _agencyToken.ToString() }));
        Assert.Equal(6000, (await budget.Content.ReadFromJsonAsync<COPOSWeb.Repository.ViewModel.WorkPlan.BudgetViewModel>())!.AllocationAmount);
        // Released, it stays: the agencies' budgets are made against it.
        Assert.Equal(HttpStatusCode.BadRequest, (await _admin.PostAsync("/api/WorkPlanAllocation/DeleteWorkPlanAllocation", new FormUrlEncodedContent(new Dictionary<string, string> { ["workPlanAllocationId"] = allocation.WorkPlanAllocationId.ToString() }))).StatusCode);
    }

    [Fact]
    public async Task AmountsThatDoNotAddUpAreRefusedWithTheServicesMessage()
    {
        // Only the first agency is assigned, 6000 of 10000.
        var allocation = await _AddAllocation(10000, (_firstAgencyId, 6000));
        // Adding 5000 for the second agency would make 6000 + 5000 = 11000 against 10000, so the
        // change is refused with 400 and a message that uses thousands separators.
        var response = await _Post("UpdateWorkPlanAllocationAgencyAmount", new UpdateWorkPlanAllocationAgencyAmountDTO { WorkPlanAllocationId = allocation.WorkPlanAllocationId, AgencyId = _secondAgencyId, Amount = 5000 });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Equal("The agency amounts of CSBG Base would total 11,000 but the allocation is 10,000.", await response.Content.ReadAsStringAsync());
        // Releasing the whole report without an AllocationId still checks this allocation, which
        // totals only 6000.
        response = await _Post("SubmitWorkPlanToAgencies", new SubmitWorkPlanToAgenciesDTO { ReportId = _reportId });
        Assert.Equal("The agency amounts of CSBG Base total 6,000 but the allocation is 10,000.", await response.Content.ReadAsStringAsync());
        // Lowering the allocation to 5000, below the 6000 already assigned, is refused as well.
        response = await _Post("UpdateWorkPlanAllocation", new UpdateWorkPlanAllocationDTO { WorkPlanAllocationId = allocation.WorkPlanAllocationId, ReportId = _reportId, Title = "CSBG Base", Amount = 5000 });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);

        // An amount of 0 takes the agency out; an unreleased allocation may be deleted.
        var model = await _Read(await _Post("UpdateWorkPlanAllocationAgencyAmount", new UpdateWorkPlanAllocationAgencyAmountDTO { WorkPlanAllocationId = allocation.WorkPlanAllocationId, AgencyId = _firstAgencyId, Amount = 0 }));
        // With the first agency set to 0 and the second never assigned, the plan total drops to 0.
        Assert.Equal(0, model.WorkPlans.Single().Total);
        model = await _Read(await _admin.PostAsync("/api/WorkPlanAllocation/DeleteWorkPlanAllocation", new FormUrlEncodedContent(new Dictionary<string, string> { ["workPlanAllocationId"] = allocation.WorkPlanAllocationId.ToString() })));
        Assert.Empty(model.WorkPlans.Single().WorkPlanAllocations);
    }

    [Fact]
    public async Task AgencyUsersSeeOnlyTheirOwnAmountsAndChangeNothing()
    {
        await _AddAllocation(10000, (_firstAgencyId, 6000), (_secondAgencyId, 4000));
        var agency = _factory.ClientFor(_agencyToken, reportId: _reportId);
        // The agency user reads the same management view through a GET with the report id in the
        // query string.
        var model = await _Read(await agency.GetAsync("/api/WorkPlanAllocation/GetWorkPlanAllocationManagementViewModel?reportId=" + _reportId));
        Assert.True(model.Readonly);
        // Agencies lists only the caller's own agency, and Totals holds only its 6000 while the
        // allocation itself still shows 10000.
        Assert.Equal(_firstAgencyId, model.Agencies.Single().AgencyId);
        Assert.Equal((6000, 10000), (model.WorkPlans.Single().Totals.Single().Total, model.WorkPlans.Single().WorkPlanAllocations.Single().Total));
        // The agency's attempt to release the plan is checked as a 500 response.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _Post("SubmitWorkPlanToAgencies", new SubmitWorkPlanToAgenciesDTO { ReportId = _reportId }, agency)).StatusCode);
    }

    [Fact]
    public async Task WapContractNumberAndPeriodsShowOnTheAgencysProductionPlan()
    {
        // WapPlan.Add returns a record whose ReportId, PlanId and Agency the rest of the test
        // uses.
        var wap = WapPlan.Add(_factory);
        // An administrator client for the WAP work type and that report.
        var admin = _factory.ClientFor(_adminToken, (int)WorkTypeEnum.WAP, wap.ReportId);
        var model = await _Read(await _Post("SaveWapContractNumber", new SaveWapContractNumberDTO { ProductionPlanId = wap.PlanId, AgencyId = wap.Agency.AgencyId, ContractNumber = "WX-77" }, admin));
        Assert.Equal("WX-77", model.WorkPlans.Single().AgencyWapContractNumbers.Single(c => c.AgencyId == wap.Agency.AgencyId).ContractNumber);
        // The contract period runs from 1 July 2025 to 30 June 2026.
        await _Read(await _Post("SaveProductionPlanContractInfo", new SaveProductionPlanContractInfoDTO { ProductionPlans = new() { new ProductionPlanContractInfoDTO { Id = wap.PlanId, StartDate = new DateTime(2025, 7, 1), EndDate = new DateTime(2026, 6, 30) } } }, admin));

        // The budget view is read as the plan agency's local administrator; the start date is
        // expected as 07/01/2025, month first.
        var budget = await WapPlan.Read<WapBudgetViewModel>(await wap.Client(_factory, UserTypeEnum.LocalAdministrator, out _).GetAsync("/api/ProductionPlan/GetWapBudgetViewModel?productionPlanId=" + wap.PlanId));
        Assert.Equal(("WX-77", "07/01/2025"), (budget.ContractNumber, budget.ProgramStartDateDisplay));
    }
}
