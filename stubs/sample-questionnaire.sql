-- Sample agency questionnaire content for trying COPOS by hand (not for tests): fuel types, a WAP
-- questionnaire of three sections (with imported answers, a follow-up question, item lists, a
-- document question and fuel prices) in the latest WAP report, and a one-section CSBG questionnaire
-- in the latest CSBG report. Load it after stubs/sample-data.sql, once.
BEGIN;

INSERT INTO "FuelTypes" ("Id", "Name", "UnitOfMeasure") VALUES
    (1, 'Natural Gas', 'ccf'), (2, 'Electricity', 'kWh'), (3, 'Propane', 'gallon'), (4, 'Fuel Oil', 'gallon'), (5, 'Kerosene', 'gallon');

INSERT INTO "AgencyQuestionnaireSections" ("Id", "ReportId", "Name", "ForSubContractors", "ForDiscretionary", "HelpPageUrl", "Order", "CanSendBackSingleSection")
SELECT s.id, r."ReportId", s.name, false, false, s.help, s.ord, s.single
FROM (VALUES (1, 2, 'General Information', '/Auth/WAPQuestionnaireInstructions', 1, false),
             (2, 2, 'Program Operations', '/Auth/WAPQuestionnaireInstructions', 2, true),
             (3, 2, 'Fuel Prices', '/Auth/WAPQuestionnaireInstructions', 3, true),
             (4, 1, 'General Information', '/Auth/AgencyInformationHelp', 1, false)) s(id, worktype, name, help, ord, single)
JOIN LATERAL (SELECT "ReportId" FROM "Reports" WHERE "WorkTypeId" = s.worktype ORDER BY "StartDate" DESC, "ReportId" DESC LIMIT 1) r ON true;

-- Types: 1 textarea, 2 textbox, 3 yes/no, 6 yes/no/n.a. list, 5 checkbox list, 8 section header,
-- 10 integer, 11 date, 12 information, 15 documents, 16 fuel prices. Imported: 1 agency name,
-- 2 contract number, 3 program specialist, 6 board chair, 7 counties served.
INSERT INTO "AgencyQuestionnaireQuestions" ("Id", "AgencyQuestionnaireSectionId", "QuestionText", "AgencyQuestionnaireQuestionType", "MaxLength", "Required", "AgencyQuestionnaireImportedAnswerType", "Columns", "Order", "FollowUpQuestionsHtml", "HelpText", "MoreInformation") VALUES
    (1, 1, 'A. General Information', 8, NULL, false, NULL, 1, 1, NULL, NULL, NULL),
    (2, 1, '1. Agency name', 2, NULL, false, 1, 1, 2, NULL, NULL, NULL),
    (3, 1, '2. Contract number', 2, NULL, false, 2, 1, 3, NULL, NULL, NULL),
    (4, 1, '3. MELBENEX program specialist', 2, NULL, false, 3, 1, 4, NULL, NULL, NULL),
    (5, 1, '4. Describe the area the agency weatherizes.', 1, 500, true, NULL, 1, 5, NULL, 'Name the counties and any areas not served.', 'Include every county of the contract, even where no homes were weatherized this year.'),
    (6, 1, '5. Does the agency use subcontractors for weatherization work?', 3, NULL, true, NULL, 1, 6, '<p>a. If yes, how many subcontractors did the agency use?</p>', NULL, NULL),
    (7, 1, '6. How many crew members does the agency employ?', 10, NULL, true, NULL, 1, 7, NULL, NULL, NULL),
    (8, 1, '7. Date of the last crew safety training', 11, NULL, false, NULL, 1, 8, NULL, NULL, NULL),
    (9, 2, 'Does the agency''s staff hold these certifications?', 6, NULL, true, NULL, 1, 1, NULL, NULL, NULL),
    (10, 2, 'Which audit tools does the agency use?', 5, NULL, true, NULL, 1, 2, NULL, NULL, NULL),
    (11, 2, 'Attach the agency''s most recent crew training records.', 15, NULL, true, NULL, 1, 3, NULL, NULL, NULL),
    (12, 3, 'Enter the unit cost the agency paid for each fuel type this year, or mark it Not Applicable.', 12, NULL, false, NULL, 1, 1, NULL, NULL, NULL),
    (13, 3, 'Fuel prices', 16, NULL, true, NULL, 1, 2, NULL, NULL, NULL),
    (14, 4, 'Agency name', 2, NULL, false, 1, 1, 1, NULL, NULL, NULL),
    (15, 4, 'Board chair', 2, NULL, false, 6, 1, 2, NULL, NULL, NULL),
    (16, 4, 'Counties served', 2, NULL, false, 7, 1, 3, NULL, NULL, NULL),
    (17, 4, 'Describe how the agency assessed the needs of its community.', 1, 1000, true, NULL, 1, 4, NULL, NULL, NULL);

-- Required type 3: required if the main answer is yes.
INSERT INTO "AgencyQuestionnaireFollowUpQuestions" ("Id", "AgencyQuestionnaireQuestionId", "Order", "AgencyQuestionnaireQuestionType", "AgencyQuestionnaireRequiredType", "AgencyQuestionnaireValidationType", "MaxLength") VALUES
    (1, 6, 1, 10, 3, NULL, NULL);

INSERT INTO "AgencyQuestionnaireItems" ("Id", "AgencyQuestionnaireQuestionId", "ItemText", "Order") VALUES
    (1, 9, 'Lead Safe Renovator', 1), (2, 9, 'Building Analyst', 2), (3, 9, 'Quality Control Inspector', 3),
    (4, 10, 'Blower door', 1), (5, 10, 'Combustion analyzer', 2), (6, 10, 'Infrared camera', 3);

SELECT setval(pg_get_serial_sequence('"FuelTypes"', 'Id'), (SELECT MAX("Id") FROM "FuelTypes"));
SELECT setval(pg_get_serial_sequence('"AgencyQuestionnaireSections"', 'Id'), (SELECT MAX("Id") FROM "AgencyQuestionnaireSections"));
SELECT setval(pg_get_serial_sequence('"AgencyQuestionnaireQuestions"', 'Id'), (SELECT MAX("Id") FROM "AgencyQuestionnaireQuestions"));
SELECT setval(pg_get_serial_sequence('"AgencyQuestionnaireFollowUpQuestions"', 'Id'), (SELECT MAX("Id") FROM "AgencyQuestionnaireFollowUpQuestions"));
SELECT setval(pg_get_serial_sequence('"AgencyQuestionnaireItems"', 'Id'), (SELECT MAX("Id") FROM "AgencyQuestionnaireItems"));

COMMIT;
