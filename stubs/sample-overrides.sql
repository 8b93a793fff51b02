-- Sample rows for trying report overrides by hand (not for tests): a small section of report 1
-- (ids from 9000, clear of other sample content) whose first quarter Keystone Valley Community
-- Action (agency 2) has answered and submitted, so its executive director can start an override.
BEGIN;

INSERT INTO "Parts" ("PartId", "ReportId", "Ptext", "LinkName", "LinkOrder") VALUES
    (9000, 1, 'Module 9: Override Sample', 'Module 9', 90);
INSERT INTO "Sections" ("SectionId", "Sname", "Stext", "PartId", "LinkName", "SectionType", "Sorder") VALUES
    (9000, 'Households Served', 'Households the agency served.', 9000, 'Section 9A', 1, 1);
INSERT INTO "Questions" ("QuestionId", "SectionId", "Qtext", "Qorder") VALUES
    (9000, 9000, 'Households receiving emergency services', 1),
    (9001, 9000, 'Households receiving case management', 2);
INSERT INTO "Headings" ("HeadingId", "SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES
    (9000, 9000, 'Target', 1, 0, 2),
    (9001, 9000, 'First Quarter Households', 2, 1, 2);
INSERT INTO "Answers" ("AnswerId", "HeadingId", "QuestionId", "ReportId", "AgencyId", "TypeInt") VALUES
    (9000, 9000, 9000, 1, 2, 100),
    (9001, 9001, 9000, 1, 2, 25),
    (9002, 9000, 9001, 1, 2, 40),
    (9003, 9001, 9001, 1, 2, 10);
INSERT INTO "SectionModifieds" ("SectionId", "AgencyId", "Quarter", "UserId", "Date", "Valid", "OverrideModification")
SELECT 9000, 2, 1, 4, now() - interval '2 days', true, false;
INSERT INTO "SectionCompleteds" ("SectionId", "AgencyId", "UserId", "Date")
SELECT 9000, 2, 4, now() - interval '2 days';
INSERT INTO "Quarter1Submitteds" ("AgencyId", "ReportId", "UserId", "Date")
SELECT 2, 1, 4, now() - interval '1 day';

COMMIT;
