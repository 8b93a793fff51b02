-- Sample rows for printing documents to PDF (after sample-data.sql and sample-data-wap.sql): agency
-- 2's WAP production plan budget filled in and submitted (a system administrator may process it),
-- a submitted CSBG discretionary request and a WAP additional funding request with their answers,
-- and a submitted CSBG work plan with a released allocation, a community action plan and a budget.
BEGIN;

INSERT INTO "WapBudgetAnswers" ("WapBudgetItemId", "WapBudgetColumnId", "ProductionPlanId", "AgencyId", "UserId", "Timestamp", "OtherIndex", "Answer", "WorkPlanAllocationId")
SELECT i."Id", c."Id", p."Id", 2, 1, now(), NULL, v.amount, a."Id"
FROM (VALUES ('Administration', 12000), ('Labor', 54000), ('Materials', 40200), ('Health and Safety', 13800)) AS v(item, amount)
JOIN "WapBudgetItems" i ON i."Name" = v.item
JOIN "WapBudgetCategories" g ON g."Id" = i."WapBudgetCategoryId"
JOIN "ProductionPlans" p ON p."Id" = g."ProductionPlanId" AND p."ShortName" = 'DOE'
JOIN "WapBudgetColumns" c ON c."ProductionPlanId" = p."Id" AND c."Name" = 'DOE Funds'
JOIN "WorkPlanAllocations" a ON a."ProductionPlanId" = p."Id";

INSERT INTO "WapBudgetInfos" ("ProductionPlanId", "AgencyId", "AverageCostPerUnit", "WorkPlanAllocationId")
SELECT p."Id", 2, 9200, a."Id" FROM "ProductionPlans" p JOIN "WorkPlanAllocations" a ON a."ProductionPlanId" = p."Id" WHERE p."ShortName" = 'DOE';

INSERT INTO "WapBudgetSubmissions" ("ProductionPlanId", "WorkPlanAllocationId", "AgencyId", "Status", "UserId", "BudgetComplete", "LastSaved", "DateCreated", "DateSubmitted", "BudgetComments")
SELECT p."Id", a."Id", 2, 2, 1, true, now(), now(), now(), 'Sample budget submitted for review.'
FROM "ProductionPlans" p JOIN "WorkPlanAllocations" a ON a."ProductionPlanId" = p."Id" WHERE p."ShortName" = 'DOE';

INSERT INTO "DiscretionaryRequests" ("ReportId", "AgencyId", "ProductionPlanId", "Name", "Amount", "Status", "Goal1", "Goal2", "Goal3", "CommunityPartnerships", "Programs",
    "FundsNarrative", "AgencyComments", "MelbenexComments", "Disposed", "ContractNumber", "NotExpendedExplanation", "GoalComments", "PilotProjectExplanation", "LastSaved", "DateSubmitted", "SubmissionCount")
VALUES (1, 2, NULL, 'Food Pantry Expansion', 25000, 2, '', '', '', '', '', '', 'Sample CSBG request.', '', false, '', '', '', '', now(), now(), 1),
       (2, 2, (SELECT "Id" FROM "ProductionPlans" WHERE "ShortName" = 'DOE'), 'Furnace Replacements', 30000, 2, '', '', '', '', '', '', 'Sample additional funding request.', '', false, '', '', '', '', now(), now(), 1);

INSERT INTO "DiscretionaryRequestNarrativeAnswers" ("DiscretionaryRequestId", "DiscretionaryRequestQuestionId", "Answer")
SELECT r."Id", q."Id", CASE q."Order" WHEN 1 THEN 'Families in the valley wait weeks for emergency food boxes.' ELSE 'Boxes handed out each month against the waiting list.' END
FROM "DiscretionaryRequests" r JOIN "DiscretionaryRequestQuestions" q ON q."ReportId" = r."ReportId" AND r."Name" = 'Food Pantry Expansion';
INSERT INTO "DiscretionaryRequestNarrativeAnswers" ("DiscretionaryRequestId", "DiscretionaryRequestQuestionId", "Answer")
SELECT r."Id", q."Id", 'Replace twelve unsafe furnaces in weatherized homes.'
FROM "DiscretionaryRequests" r JOIN "DiscretionaryRequestQuestions" q ON q."ReportId" = r."ReportId" AND r."Name" = 'Furnace Replacements';

INSERT INTO "DiscretionaryRequestBudgetAnswers" ("BudgetItemId", "DiscretionaryRequestId", "Answer", "OtherText")
SELECT b."Id", r."Id", v.amount, '' FROM (VALUES ('Salaries and Wages', 18000), ('Fringe Benefits', 7000)) AS v(item, amount)
JOIN "BudgetItems" b ON b."Text" = v.item AND b."ReportId" = 1 JOIN "DiscretionaryRequests" r ON r."Name" = 'Food Pantry Expansion';

INSERT INTO "WorkPlanAllocations" ("ReportId", "Title", "Amount", "ReleasedToAgencies", "ReleasedToAgenciesDate") VALUES (1, 'CSBG Base Allocation', 400000, true, current_date);
INSERT INTO "WorkPlanAllocationAgencyAmounts" ("WorkPlanAllocationId", "AgencyId", "Amount")
SELECT "Id", 2, 95000 FROM "WorkPlanAllocations" WHERE "Title" = 'CSBG Base Allocation';
INSERT INTO "BudgetAnswers" ("WorkPlanAllocationId", "BudgetItemId", "AgencyId", "OtherText", "Answer")
SELECT a."Id", b."Id", 2, '', v.amount FROM (VALUES ('Salaries and Wages', 70000), ('Fringe Benefits', 25000)) AS v(item, amount)
JOIN "BudgetItems" b ON b."Text" = v.item AND b."ReportId" = 1 JOIN "WorkPlanAllocations" a ON a."Title" = 'CSBG Base Allocation';
INSERT INTO "CommunityActionPlanAnswers" ("AgencyId", "ReportId", "IdentifiedNeed", "ExistingProgram", "FundedProgram", "Order")
VALUES (2, 1, 'Affordable childcare for working parents', 'Valley Head Start', 'Childcare subsidy program', 1);
INSERT INTO "WorkPlanSubmissions" ("AgencyId", "ReportId", "WorkPlanAllocationId", "Status", "SubmissionDate", "CommunityActionPlanComplete", "BudgetComplete", "EnrollmentGoalsComplete", "SubContractorsComplete", "DateCreated")
SELECT 2, 1, "Id", 2, now(), true, true, true, true, now() FROM "WorkPlanAllocations" WHERE "Title" = 'CSBG Base Allocation';

COMMIT;
