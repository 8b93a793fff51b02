-- Sample rows for the CSBG work plan of report 1 (on top of stubs/sample-data.sql and
-- stubs/sample-data-wap.sql, whose budget items it uses): an enrollment goals section, so that an
-- agency can complete every section and submit its plan once the system administrator has released
-- an allocation to it (Admin/WorkPlanAllocationManagement).
BEGIN;

SELECT setval(pg_get_serial_sequence('"Parts"', 'PartId'), COALESCE(MAX("PartId"), 0) + 1, false) FROM "Parts";
SELECT setval(pg_get_serial_sequence('"Sections"', 'SectionId'), COALESCE(MAX("SectionId"), 0) + 1, false) FROM "Sections";
SELECT setval(pg_get_serial_sequence('"Headings"', 'HeadingId'), COALESCE(MAX("HeadingId"), 0) + 1, false) FROM "Headings";
SELECT setval(pg_get_serial_sequence('"Questions"', 'QuestionId'), COALESCE(MAX("QuestionId"), 0) + 1, false) FROM "Questions";

WITH part AS (
    INSERT INTO "Parts" ("ReportId", "Ptext", "LinkName", "LinkOrder") VALUES (1, 'Module 4: Employment', 'Employment', 40) RETURNING "PartId"
), section AS (
    INSERT INTO "Sections" ("Sname", "Stext", "PartId", "Sorder") SELECT 'Employment', 'Employment Indicators', "PartId", 1 FROM part RETURNING "SectionId"
), headings AS (
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "HeadingTypeId")
    SELECT "SectionId", h.text, h.ord, h.qtype, h.htype FROM section, (VALUES ('Target', 1, 0, NULL), ('Enrolled', 2, NULL, 3)) AS h(text, ord, qtype, htype)
)
INSERT INTO "Questions" ("SectionId", "Qtext", "ShortQuestionText", "Qorder", "OtherColumn")
SELECT "SectionId", q.text, q.text, q.ord, false FROM section, (VALUES ('Obtained a job', 1), ('Kept a job for 90 days', 2)) AS q(text, ord);

COMMIT;
