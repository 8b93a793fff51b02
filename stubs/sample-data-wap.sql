-- Sample rows for the WAP production plan budget and the discretionary (additional funding)
-- requests, on top of stubs/sample-data.sql (its CSBG report 1, WAP report 2 and Keystone Valley
-- Community Action, agency 2): both reports take requests and have questions; the CSBG report has
-- a request budget; the WAP report has a production plan (direct services, health and safety at
-- 15% of the average cost per unit) with a released allocation of $120,000 for agency 2.
BEGIN;

UPDATE "Reports" SET "AllowDiscretionaryRequests" = true WHERE "ReportId" IN (1, 2);

INSERT INTO "DiscretionaryRequestQuestions" ("ReportId", "QuestionText", "QuestionNumber", "QuestionType", "MaxLength", "Order", "Required", "Disposed") VALUES
    (1, 'What need in the community will the funds meet?', '1.', 3, 2000, 1, true, false),
    (1, 'How will the agency measure the results?', '2.', 3, 2000, 2, false, false),
    (2, 'What will the additional funds allow the agency to do?', '1.', 3, 2000, 1, true, false);

INSERT INTO "BudgetItems" ("ReportId", "Text", "EsaText", "EsaCssClassName", "FormLevel", "IsHeader", "IsTotal", "Order", "WorkPlanOnly") VALUES
    (1, 'Personnel', '', '', 0, true, false, 1, false),
    (1, 'Salaries and Wages', '', '', 1, false, false, 2, false),
    (1, 'Fringe Benefits', '', '', 1, false, false, 3, false),
    (1, 'Other', '', '', 1, false, false, 4, false),
    (1, 'Total', '', '', 0, false, true, 5, false);

INSERT INTO "ProductionPlans" ("Name", "ShortName", "ReportId", "ContractNumber", "StartDate", "EndDate", "MasterAgreementPeriodStartDate", "MasterAgreementPeriodEndDate",
    "FundingViewName", "ProductionPlanLinkName", "BudgetHeaderText", "ReviewLinkText", "HealthAndSafteyPercentage", "AcpuRequired", "AcpuMax", "NavigationTreeText")
SELECT 'DOE Production Plan', 'DOE', 2, '', "StartDate", "EndDate", "StartDate", "EndDate" + interval '2 years',
    '', 'DOE Production Plan', 'DOE Weatherization Budget', 'Review DOE Production Plans', 15, true, 12000, 'DOE Production Plan'
FROM "Reports" WHERE "ReportId" = 2;

INSERT INTO "AgencyWapContractNumbers" ("AgencyId", "ProductionPlanId", "ContractNumber")
SELECT 2, "Id", 'WX-' || extract(year FROM current_date) || '-0002' FROM "ProductionPlans" WHERE "ShortName" = 'DOE';

INSERT INTO "WapBudgetCategories" ("ProductionPlanId", "Name", "WapBudgetCategoryType", "Order")
SELECT p."Id", c.name, c.type, c.ord FROM "ProductionPlans" p, (VALUES ('Administration', 1, 1), ('Direct Services', 2, 2), ('Health and Safety', 3, 3)) AS c(name, type, ord)
WHERE p."ShortName" = 'DOE';

INSERT INTO "WapBudgetItems" ("WapBudgetCategoryId", "Name", "Order", "WapBudgetItemType")
SELECT c."Id", i.name, i.ord, i.type FROM "WapBudgetCategories" c JOIN "ProductionPlans" p ON p."Id" = c."ProductionPlanId"
JOIN (VALUES ('Administration', 'Administration', 1, 1),
             ('Direct Services', 'Labor', 1, 1), ('Direct Services', 'Materials', 2, 1), ('Direct Services', 'Other', 3, 8), ('Direct Services', 'Direct Services Total', 4, 6),
             ('Health and Safety', 'Health and Safety', 1, 1), ('Health and Safety', 'Budget Total', 2, 7)) AS i(category, name, ord, type) ON i.category = c."Name"
WHERE p."ShortName" = 'DOE';

INSERT INTO "WapBudgetColumns" ("ProductionPlanId", "Name", "WapBudgetColumnType", "Order", "IncludeInTotals", "ShowFullBudgetTotal", "AcpuRequiredIfDataPresent")
SELECT p."Id", c.name, c.type, c.ord, c.totals, false, c.acpu FROM "ProductionPlans" p,
    (VALUES ('DOE Funds', 1, 1, true, true), ('Leveraged Funds', 1, 2, false, false), ('Total', 2, 3, false, false)) AS c(name, type, ord, totals, acpu)
WHERE p."ShortName" = 'DOE';

INSERT INTO "WorkPlanAllocations" ("ReportId", "Title", "Amount", "ProductionPlanId", "ReleasedToAgencies", "ReleasedToAgenciesDate")
SELECT 2, 'DOE Allocation', 500000, "Id", true, current_date FROM "ProductionPlans" WHERE "ShortName" = 'DOE';

INSERT INTO "WorkPlanAllocationAgencyAmounts" ("WorkPlanAllocationId", "AgencyId", "Amount")
SELECT "Id", 2, 120000 FROM "WorkPlanAllocations" WHERE "Title" = 'DOE Allocation';

COMMIT;
