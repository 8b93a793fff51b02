-- Sample rows for trying the Admin content pages by hand (not for tests), loaded after
-- sample-overrides.sql and sample-report-content.sql: this year's CSBG report (1) follows last
-- year's (9000), so CARES Mapping, Migrate Report Content and the year-to-year maps have a report to
-- compare with; a validation warning on the children's target; a year-to-year map of that cell
-- to last year's first households cell.
UPDATE "Reports" SET "PreviousReportId" = 9000 WHERE "ReportId" = 1;

INSERT INTO "ValidationWarnings" ("QuestionId", "HeadingId", "Value1", "Operator1", "LogicalOperator", "Operator2", "Value2")
SELECT q."QuestionId", h."HeadingId", 0, 5, 1, 4, 5000
FROM "Questions" q JOIN "Headings" h ON h."SectionId" = q."SectionId" AND h."Htext" = 'Target'
JOIN "Sections" s ON s."SectionId" = q."SectionId" JOIN "Parts" p ON p."PartId" = s."PartId"
WHERE p."ReportId" = 1 AND q."Qtext" = 'Children (0-17)';

INSERT INTO "CoposYtyMaps" ("ThisReportId", "ThisQuestionId", "ThisHeadingId", "LastReportId", "LastQuestionId", "LastHeadingId")
SELECT 1, q."QuestionId", h."HeadingId", 9000, 9000, 9000
FROM "Questions" q JOIN "Headings" h ON h."SectionId" = q."SectionId" AND h."Htext" = 'Target'
JOIN "Sections" s ON s."SectionId" = q."SectionId" JOIN "Parts" p ON p."PartId" = s."PartId"
WHERE p."ReportId" = 1 AND q."Qtext" = 'Children (0-17)';
