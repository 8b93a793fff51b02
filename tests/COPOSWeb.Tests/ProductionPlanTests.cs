/*
 * Drives the WAP production plan budget API end to end. WapPlan seeds a report, a plan, its budget
 * layout and a $10,000 agency allocation straight into the database. It then hands out logged-in
 * HTTP clients and builds save requests against the ids it seeded. The tests post those requests
 * to /api/ProductionPlan and read back the WapBudgetViewModel each call returns, checking totals,
 * validation messages and completeness flags. The workflow runs submit, send back, resubmit and
 * process in that order, reading the administrator's review lists in between to see each status.
 */
using System.Net;
using System.Net.Http.Json;
using COPOSWeb.Enums;
using COPOSWeb.Repository;
using COPOSWeb.Repository.DTO;
using COPOSWeb.Repository.ViewModel;
using COPOSWeb.Repository.ViewModel.WorkPlan;

namespace COPOSWeb.Tests;

/// <summary>
/// A WAP report with one production plan: direct services (materials, and "other" lines) and
/// health and safety (10% of the average cost per unit), a data-entry column and a total column,
/// and a released allocation of $10,000 for the agency.
/// </summary>
public record WapPlan(int ReportId, int PlanId, int AllocationId, int MaterialsId, int OtherId, int HealthAndSafetyId, int EntryColumnId, Agency Agency)
{
    /// <summary>
    /// Builds the whole graph through navigation properties and saves once. The report, plan, items
    /// and allocation enter the context through the entities added explicitly, and every id
    /// returned below is only filled in by SaveChanges. acpuRequired sets the plan's AcpuRequired
    /// flag, which the second test needs to see AverageCostPerUnitIsValid come back false.
    /// </summary>
    public static WapPlan Add(CoposFactory factory, bool acpuRequired = false) => factory.WithContext(c =>
    {
        // The six-character Guid suffix keeps agency names distinct between tests that share the
        // fixture's database.
        var agency = new Agency { AgencyName = "Wx Agency " + Guid.NewGuid().ToString("N")[..6], ShortText = "Wx", WAPShortText = "WxA", FirstReportId = 1 };
        var report = new Report { Name = "2025 WAP", WorkTypeId = (int)WorkTypeEnum.WAP, AllowDiscretionaryRequests = true, CurrentQuarter = 1 };
        // HealthAndSafteyPercentage 10 drives the cap the tests expect. For example, an average
        // cost of 4,500 and 2 proposed units give 10% × 4,500 × 2 = 900.
        var plan = new ProductionPlan { Report = report, Name = "PY2025 Production Plan", ShortName = "PY2025", HealthAndSafteyPercentage = 10, AcpuRequired = acpuRequired, BudgetHeaderText = "PY2025 Budget",
#pragma warning disable CS0618
            ContractNumber = "", FundingViewName = "", ProductionPlanLinkName = "", ReviewLinkText = "", NavigationTreeText = "" };
#pragma warning restore CS0618
        WapBudgetItem Item(string name, WapBudgetItemType type, int order) => new() { Name = name, WapBudgetItemType = (int)type, Order = order };
        var materials = Item("Materials", WapBudgetItemType.LineItem, 1);
        var other = Item("Other", WapBudgetItemType.OtherLineItem, 2);
        // Order counts within each category, so Health and Safety can share order 1 with
        // Materials. The tests expect rows to come out category by category: Materials, Other,
        // Direct Services Total, Health and Safety, Budget Total.
        var healthAndSafety = Item("Health and Safety", WapBudgetItemType.LineItem, 1);
        c.WapBudgetCategories.AddRange(
            new WapBudgetCategory { ProductionPlan = plan, Name = "Direct Services", WapBudgetCategoryType = (int)WapBudgetCategoryType.DirectServices, Order = 1, WapBudgetItems = { materials, other, Item("Direct Services Total", WapBudgetItemType.CategoryTotal, 3) } },
            new WapBudgetCategory { ProductionPlan = plan, Name = "Health and Safety", WapBudgetCategoryType = (int)WapBudgetCategoryType.HealthAndSafety, Order = 2, WapBudgetItems = { healthAndSafety, Item("Budget Total", WapBudgetItemType.BudgetTotal, 2) } });
        // This data-entry column is the only one the tests answer, because Item() below always
        // targets it. The tests expect its amounts to show up in the Total column as well.
        var entry = new WapBudgetColumn { ProductionPlan = plan, Name = "DOE", WapBudgetColumnType = (int)WapBudgetColumnType.DataEntry, Order = 1, IncludeInTotals = true };
        c.WapBudgetColumns.AddRange(entry, new WapBudgetColumn { ProductionPlan = plan, Name = "Total", WapBudgetColumnType = (int)WapBudgetColumnType.Total, Order = 2 });
        c.AgencyWorkTypes.Add(new AgencyWorkType { Agency = agency, WorkTypeId = (int)WorkTypeEnum.WAP });
        // The release is $50,000 for the whole plan, but the agency's share is the $10,000 row
        // below, and that is what the tests see as AllocationTotal.
        var allocation = new WorkPlanAllocation { Report = report, ProductionPlan = plan, Title = "First Release", Amount = 50000, ReleasedToAgencies = true, ReleasedToAgenciesDate = new DateTime(2025, 1, 1) };
        c.WorkPlanAllocationAgencyAmounts.Add(new WorkPlanAllocationAgencyAmount { WorkPlanAllocation = allocation, Agency = agency, Amount = 10000 });
        c.SaveChanges();
        return new WapPlan(report.ReportId, plan.Id, allocation.Id, materials.Id, other.Id, healthAndSafety.Id, entry.Id, agency);
    });

    /// <summary>
    /// A system administrator is attached to a separate agency named State, while other user types
    /// join the plan's own agency. Either way the client is opened with the WAP work type, this
    /// report and the plan's agency, so an administrator acts on that agency's budget. The out user
    /// lets a test compare the processor's name later.
    /// </summary>
    public HttpClient Client(CoposFactory factory, UserTypeEnum userType, out User user)
    {
        var (added, token) = factory.AddUserWithLogin(userType == UserTypeEnum.SystemAdministrator ? factory.AddAgency("State").AgencyId : Agency.AgencyId, userType, "u" + Guid.NewGuid().ToString("N")[..8]);
        user = added;
        return factory.ClientFor(token, (int)WorkTypeEnum.WAP, ReportId, Agency.AgencyId);
    }

    /// <summary>
    /// Builds one save for a budget row. A null answer sends an empty answer list; otherwise one
    /// answer goes to the data-entry column. OtherIndex tells apart the several Other lines (0, 1,
    /// …), and ForDiscretionaryBudget is true exactly when a discretionary request id is given.
    /// </summary>
    public SaveWapBudgetItemDTO Item(int itemId, int? answer, int? otherIndex = null, string? otherText = null, int? discretionaryRequestId = null) => new()
    {
        WapBudgetItemId = itemId, OtherIndex = otherIndex, OtherText = otherText!, DiscretionaryRequestId = discretionaryRequestId, ForDiscretionaryBudget = discretionaryRequestId != null,
        Answers = answer == null ? new() : new() { new SaveWapBudgetAnswerDTO { WapBudgetColumnId = EntryColumnId, Answer = answer.Value } },
    };

    /// <summary>
    /// Asserts 200 before deserializing, so a failed call stops the test at its status code rather
    /// than at a JSON error.
    /// </summary>
    public static async Task<T> Read<T>(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    /// <summary>
    /// Every save action answers with the refreshed budget model, so a single helper covers
    /// SaveWapBudgetItem, SaveWapBudgetInfo, SaveWapBudget and SaveWapBudgetComments.
    /// </summary>
    public static async Task<WapBudgetViewModel> Post(HttpClient client, string action, object dto) => await Read<WapBudgetViewModel>(await client.PostAsJsonAsync("/api/ProductionPlan/" + action, dto));
}

public class ProductionPlanTests : IClassFixture<CoposFactory>
{
    private readonly CoposFactory _factory;

    public ProductionPlanTests(CoposFactory factory) => _factory = factory;

    /// <summary>
    /// Single throws when no row or several rows match, so this also asserts that the row exists
    /// exactly once. Plain rows carry a null OtherIndex.
    /// </summary>
    private static WapBudgetItemRowViewModel _Row(WapBudgetViewModel model, int itemId, int? otherIndex = null) =>
        model.Categories.SelectMany(c => c.Items).Single(r => r.WapBudgetItemId == itemId && r.OtherIndex == otherIndex);

    /// <summary>
    /// The administrator's review model splits the agencies' plans into submitted, in-progress and
    /// processed lists, which the tests search by agency id.
    /// </summary>
    private async Task<ReviewAgencyWorkPlansViewModel> _Review(HttpClient admin, WapPlan plan) =>
        await WapPlan.Read<ReviewAgencyWorkPlansViewModel>(await admin.GetAsync("/api/ProductionPlan/GetReviewProductionPlansViewModel?productionPlanId=" + plan.PlanId));

    [Fact]
    public async Task AgencyEntersAndSubmitsTheBudgetAndTheStateSendsItBackAndProcessesIt()
    {
        var plan = WapPlan.Add(_factory);
        var agency = plan.Client(_factory, UserTypeEnum.ExecutiveDirector, out _);
        var admin = plan.Client(_factory, UserTypeEnum.SystemAdministrator, out var adminUser);

        // With agencyId and discretionaryRequestId left empty, the tests expect the agency's own
        // main budget, whose AllocationTotal is its $10,000 share.
        var model = await WapPlan.Read<WapBudgetViewModel>(await agency.GetAsync($"/api/ProductionPlan/GetWapBudgetViewModel?productionPlanId={plan.PlanId}&agencyId=&discretionaryRequestId="));
        Assert.Equal((10000, false, false), (model.AllocationTotal, model.Readonly, model.BudgetComplete));
        Assert.Equal(["Materials", "Other", "Direct Services Total", "Health and Safety", "Budget Total"], model.Categories.SelectMany(c => c.Items).Select(r => r.Name));

        // Both saves are refused: -5 because it is negative, and 12,000 because it is over the
        // $10,000 allocation. The budget total staying 0 shows that a refused save stores nothing.
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, -5));
        Assert.Equal(["Amounts cannot be negative."], model.SaveFailedMessages);
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 12000));
        Assert.Contains("over the allocation total of $10,000", model.SaveFailedMessages.Single());
        Assert.Equal(0, model.BudgetTotal);

        // Once the average cost per unit is set to 4,500, the items add up to 9,100 + 900 =
        // 10,000. That total buys 2 whole units of 4,500, so the cap is 10% × 4,500 × 2 = 900,
        // which makes 900 exactly allowed and the budget complete.
        await WapPlan.Post(agency, "SaveWapBudgetInfo", new SaveWapBudgetInfoDTO { ProductionPlanId = plan.PlanId, AverageCostPerUnit = 4500, FundingReleaseNumber = "FR-1" });
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 9100));
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.HealthAndSafetyId, 900));
        Assert.Equal((10000, 2, 900, true), (model.BudgetTotal, model.ProposedNumberOfUnits, model.MaxHealthAndSafetyBudgetAllowed, model.BudgetComplete));
        Assert.Equal(9100, _Row(model, plan.MaterialsId).Answers.Single(a => a.WapBudgetColumnType == (int)WapBudgetColumnType.Total).Answer);
        // 91.00% is 9,100 out of the 10,000 budget total.
        Assert.Equal("91.00%", _Row(model, plan.MaterialsId).DoePercentageDisplay);
        model = await WapPlan.Post(agency, "SaveWapBudget", new SaveWapBudgetDTO { ProductionPlanId = plan.PlanId });
        Assert.Empty(model.SaveFailedMessages);

        // Submission has to be available before submitting. Once submitted, the budget is read
        // only: the 8,000 save is refused with the read-only message and Materials keeps 9,100.
        var status = await WapPlan.Read<ProductionPlansStatusViewModel>(await agency.GetAsync("/api/ProductionPlan/GetProductionPlansStatusViewModel"));
        Assert.True(status.ProductionPlans.Single().SubmissionAvailable);
        Assert.Equal(HttpStatusCode.OK, (await agency.PostAsync($"/api/ProductionPlan/SubmitWapBudget?productionPlanId={plan.PlanId}", null)).StatusCode);
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 8000));
        Assert.Equal([_ReadonlyMessage], model.SaveFailedMessages);
        Assert.Equal(9100, _Row(model, plan.MaterialsId).Total);

        Assert.Equal("Submitted", (await _Review(admin, plan)).SubmittedWorkPlans.Single(w => w.AgencyId == plan.Agency.AgencyId).Status);
        // Saving comments as administrator on a submitted budget is expected to turn on both send
        // back and process.
        model = await WapPlan.Post(admin, "SaveWapBudgetComments", new SaveWapBudgetCommentsDTO { ProductionPlanId = plan.PlanId, Comments = "Check the H&S line." });
        Assert.Equal((true, true, "Check the H&S line."), (model.SendBackAvailable, model.ProcessAvailable, model.BudgetComments));
        // Sending back returns the budget to in progress with a Sent Back status, and it makes a
        // second submission by the agency possible.
        model = await WapPlan.Read<WapBudgetViewModel>(await admin.PostAsync($"/api/ProductionPlan/SendBackWapBudget?productionPlanId={plan.PlanId}", null));
        Assert.False(model.SendBackAvailable);
        Assert.Equal("In Progress (Sent Back)", (await _Review(admin, plan)).InProgressWorkPlans.Single(w => w.AgencyId == plan.Agency.AgencyId).Status);

        Assert.Equal(HttpStatusCode.OK, (await agency.PostAsync($"/api/ProductionPlan/SubmitWapBudget?productionPlanId={plan.PlanId}", null)).StatusCode);
        // Processing the resubmitted budget records the administrator as processor, and the review
        // lists then show the plan as processed.
        model = await WapPlan.Read<WapBudgetViewModel>(await admin.PostAsync($"/api/ProductionPlan/ProcessWapBudget?productionPlanId={plan.PlanId}", null));
        Assert.Equal((true, plan.Agency.AgencyId), (model.IsProcessed, model.AgencyId));
        var processed = (await _Review(admin, plan)).ProcessedWorkPlans.Single(w => w.AgencyId == plan.Agency.AgencyId);
        Assert.Equal(("Processed", adminUser.GetFullName()), (processed.Status, processed.ProcessorName));
    }

    private const string _ReadonlyMessage = "This budget is read only.";

    [Fact]
    public async Task BudgetIsIncompleteUntilItsChecksPass()
    {
        // Average cost per unit is required here and never saved in this first step. So a budget
        // of 5,000 + 2,000 + 1,000 + 2,000 = 10,000 still counts as incomplete, and its submission
        // gets 400.
        var plan = WapPlan.Add(_factory, acpuRequired: true);
        var agency = plan.Client(_factory, UserTypeEnum.ExecutiveDirector, out _);
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 5000));
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 2000, 0, ""));
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 1000, 1, "Tools"));
        var model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.HealthAndSafetyId, 2000));
        Assert.Equal((10000, false), (model.BudgetTotal, model.BudgetComplete));
        Assert.False(model.AverageCostPerUnitIsValid);
        Assert.Equal("A description is required.", _Row(model, plan.OtherId, 0).OtherTextInvalidReason);
        Assert.False(_Row(model, plan.OtherId, 2).OtherRowIsVisible);
        Assert.Equal(HttpStatusCode.BadRequest, (await agency.PostAsync($"/api/ProductionPlan/SubmitWapBudget?productionPlanId={plan.PlanId}", null)).StatusCode);

        await WapPlan.Post(agency, "SaveWapBudgetInfo", new SaveWapBudgetInfoDTO { ProductionPlanId = plan.PlanId, AverageCostPerUnit = 4000 });
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 2000, 0, "tools"));
        Assert.Equal("Each description must be different.", _Row(model, plan.OtherId, 0).OtherTextInvalidReason);
        // With an average cost of 4,000, the 10,000 total gives 2 whole units (2.5 rounded down),
        // so the cap is 10% × 4,000 × 2 = 800 and the 2,000 for Health and Safety is over it.
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.OtherId, 2000, 0, "Ladders"));
        Assert.True(model.HealthAndSafetyBudgetExceedsAllowed);
        Assert.Contains("Health and safety ($2,000) is over the maximum allowed ($800)", model.SaveLabelText);
        // Cutting Health and Safety to 800 leaves 1,200 unbudgeted. Raising Materials to 6,200
        // brings the total back to 6,200 + 2,000 + 1,000 + 800 = 10,000, and the budget is
        // complete.
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.HealthAndSafetyId, 800));
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 6200));
        Assert.True(model.BudgetComplete);

        // A user the submission is not delegated to may not submit.
        var staff = plan.Client(_factory, UserTypeEnum.User, out _);
        Assert.Equal(HttpStatusCode.BadRequest, (await staff.PostAsync($"/api/ProductionPlan/SubmitWapBudget?productionPlanId={plan.PlanId}", null)).StatusCode);
    }

    [Fact]
    public async Task NewAllocationStartsFromTheBudgetBeforeIt()
    {
        var plan = WapPlan.Add(_factory);
        var agency = plan.Client(_factory, UserTypeEnum.ExecutiveDirector, out _);
        // Materials takes the whole 10,000 of the first release before a second release, with a
        // 3,000 share for this agency, is written straight into the database.
        await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.MaterialsId, 10000));
        _factory.WithContext(c =>
        {
            var allocation = new WorkPlanAllocation { ReportId = plan.ReportId, ProductionPlanId = plan.PlanId, Title = "Second Release", Amount = 9000, ReleasedToAgencies = true, ReleasedToAgenciesDate = new DateTime(2025, 6, 1) };
            c.WorkPlanAllocationAgencyAmounts.Add(new WorkPlanAllocationAgencyAmount { WorkPlanAllocation = allocation, AgencyId = plan.Agency.AgencyId, Amount = 3000 });
            return c.SaveChanges();
        });

        // Both releases are listed and AllocationTotal becomes 13,000. The budget and the
        // current-allocation total still show 10,000, so the budget stays incomplete until the
        // extra 3,000 is placed.
        var model = await WapPlan.Read<WapBudgetViewModel>(await agency.GetAsync($"/api/ProductionPlan/GetWapBudgetViewModel?productionPlanId={plan.PlanId}"));
        Assert.Equal(["First Release", "Second Release"], model.Allocations.Select(a => a.Name));
        Assert.Equal((13000, 10000, 10000, false), (model.AllocationTotal, model.BudgetTotal, model.CurrentBudgetAllocationTotal, model.BudgetComplete));
        // Health and Safety's 3,000 shows as a +$3,000 change, while Materials still reports
        // 10,000 under the earlier allocation.
        model = await WapPlan.Post(agency, "SaveWapBudgetItem", plan.Item(plan.HealthAndSafetyId, 3000));
        Assert.Equal(("+$3,000", 10000), (_Row(model, plan.HealthAndSafetyId).TotalChangeDisplay, _Row(model, plan.MaterialsId).CurrentBudgetAllocationTotal));
        // The test expects two stored Materials answers for this agency after the new allocation,
        // not one row rewritten in place.
        Assert.Equal(2, _factory.WithContext(c => c.WapBudgetAnswers.Count(a => a.AgencyId == plan.Agency.AgencyId && a.WapBudgetItemId == plan.MaterialsId)));
    }
}
