-- Sample rows for trying report overrides by hand (not for tests): last year's CSBG report (ids
-- from 9000, clear of other sample content) with a small section whose fourth quarter Keystone
-- Valley Community Action (agency 2) has answered and submitted (its total row added up for it), so
-- that its executive director, once that reporting period is selected, can start an override.
BEGIN;

INSERT INTO "Reports" ("ReportId", "Name", "StartDate", "EndDate", "AdminLock", "QuarterlyReport", "CurrentQuarter", "TargetLockDateApplicable", "WorkTypeId", "Quarter4LockDate")
SELECT 9000, 'CSBG ' || y, make_date(y, 1, 1), make_date(y, 12, 31), false, true, 4, false, 1, make_date(y, 12, 31)
FROM (SELECT extract(year FROM current_date)::int - 1 AS y) t;
INSERT INTO "Parts" ("PartId", "ReportId", "Ptext", "LinkName", "LinkOrder") VALUES
    (9000, 9000, 'Module 2: Services', 'Module 2', 1);
INSERT INTO "Sections" ("SectionId", "Sname", "Stext", "PartId", "LinkName", "SectionType", "Sorder") VALUES
    (9000, 'Households Served', 'Households the agency served.', 9000, 'Households Served', 1, 1);
INSERT INTO "Questions" ("QuestionId", "SectionId", "Qtext", "Qorder") VALUES
    (9000, 9000, 'Households receiving emergency services', 1),
    (9001, 9000, 'Households receiving case management', 2),
    (9002, 9000, 'Total households', 3);
-- The total row is the other two added up, in every column.
INSERT INTO "Groups" ("GroupId", "GroupType", "ArithmeticOperator") VALUES (9000, 1, 1), (9001, 1, 2);
INSERT INTO "GroupItems2s" ("GroupId", "QuestionId") VALUES (9000, 9002), (9001, 9000), (9001, 9001);
INSERT INTO "AutoCompletes" ("Operator", "LeftGroup", "RightGroup", "SectionId", "Corder") VALUES (3, 9000, 9001, 9000, 1);
INSERT INTO "Headings" ("HeadingId", "SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES
    (9000, 9000, 'Target', 1, 0, 2),
    (9001, 9000, 'Fourth Quarter Households', 2, 4, 2);
INSERT INTO "Answers" ("AnswerId", "HeadingId", "QuestionId", "ReportId", "AgencyId", "TypeInt") VALUES
    (9000, 9000, 9000, 9000, 2, 100),
    (9001, 9001, 9000, 9000, 2, 25),
    (9002, 9000, 9001, 9000, 2, 40),
    (9003, 9001, 9001, 9000, 2, 10),
    (9004, 9000, 9002, 9000, 2, 140),
    (9005, 9001, 9002, 9000, 2, 35);
INSERT INTO "SectionModifieds" ("SectionId", "AgencyId", "Quarter", "UserId", "Date", "Valid", "OverrideModification")
SELECT 9000, 2, 4, 4, make_date(extract(year FROM current_date)::int, 1, 10), true, false;
INSERT INTO "SectionCompleteds" ("SectionId", "AgencyId", "UserId", "Date")
SELECT 9000, 2, 4, make_date(extract(year FROM current_date)::int, 1, 10);
INSERT INTO "Quarter4Submitteds" ("AgencyId", "ReportId", "UserId", "Date")
SELECT 2, 9000, 4, make_date(extract(year FROM current_date)::int, 1, 12);

COMMIT;
