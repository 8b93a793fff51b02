-- Organizational standards for trying the standards pages by hand: two goals, three
-- categories, public standards (the sample agencies are public community action agencies, so they
-- answer the public ones) with a few private ones, documentation types, and a standard that asks for
-- documentation. A few board members of Keystone Valley Community Action for the board reports.

INSERT INTO "OsGoals" ("GoalId", "GoalText", "GoalOrder") VALUES
    (1, 'Maximum Feasible Participation', 1),
    (2, 'Vision and Direction', 2);
SELECT setval(pg_get_serial_sequence('"OsGoals"', 'GoalId'), (SELECT MAX("GoalId") FROM "OsGoals"));

INSERT INTO "OsCategories" ("CategoryId", "CategoryName", "CategoryOrder", "GoalId", "HelpText") VALUES
    (1, 'Consumer Input and Involvement', 1, 1, 'How the agency hears from the people it serves.'),
    (2, 'Community Engagement', 2, 1, 'How the agency works with its partners.'),
    (3, 'Organizational Leadership', 3, 2, 'The board and the executive director.');
SELECT setval(pg_get_serial_sequence('"OsCategories"', 'CategoryId'), (SELECT MAX("CategoryId") FROM "OsCategories"));

INSERT INTO "OsStandards" ("StandardId", "Text", "Private", "Required", "NoDays", "Board", "StandardOrder", "CategoryId", "ShortText", "Calendar", "HelpText", "AnnualReportStandard", "WorkPlanStandard") VALUES
    (1, 'The department demonstrates low-income individuals'' participation in its activities.', false, true, NULL, false, 1, 1, '1.1', NULL, 'Sign-in sheets or minutes showing participation.', NULL, NULL),
    (2, 'The department analyzes information collected directly from low-income individuals as part of the community assessment.', false, true, NULL, false, 2, 1, '1.2', NULL, '', NULL, NULL),
    (3, 'The department has documented or demonstrated partnerships across the community.', false, true, NULL, false, 1, 2, '2.1', NULL, '', NULL, NULL),
    (4, 'The tripartite board reviews the department''s mission statement within the past 5 years.', false, true, 1825, true, 1, 3, '4.1', NULL, 'Board minutes recording the review.', NULL, NULL),
    (5, 'The department''s executive director is evaluated by the board each year.', false, true, 365, true, 2, 3, '4.2', NULL, '', NULL, NULL),
    (6, 'The organization demonstrates low-income individuals'' participation in its activities.', true, true, NULL, false, 1, 1, '1.1', NULL, '', NULL, NULL),
    (7, 'The governing board has reviewed the organization''s mission statement within the past 5 years.', true, true, 1825, true, 1, 3, '4.1', NULL, '', NULL, NULL);
SELECT setval(pg_get_serial_sequence('"OsStandards"', 'StandardId'), (SELECT MAX("StandardId") FROM "OsStandards"));

INSERT INTO "OsDocumentationTypes" ("DocumentationTypeId", "TypeText") VALUES
    (1, 'Board minutes'),
    (2, 'Sign-in sheets'),
    (3, 'Customer surveys'),
    (4, 'Memorandum of understanding');
SELECT setval(pg_get_serial_sequence('"OsDocumentationTypes"', 'DocumentationTypeId'), (SELECT MAX("DocumentationTypeId") FROM "OsDocumentationTypes"));

-- Standard 1.1 asks for at least one of sign-in sheets and customer surveys.
INSERT INTO "OsDocumentationTypeGroups" ("DocumentationTypeGroupId", "GroupText", "StandardId", "GroupOrder", "DocumentationGroupValidationType", "DocumentationValidationType") VALUES
    (1, 'Participation', 1, 1, 1, 2);
SELECT setval(pg_get_serial_sequence('"OsDocumentationTypeGroups"', 'DocumentationTypeGroupId'), (SELECT MAX("DocumentationTypeGroupId") FROM "OsDocumentationTypeGroups"));
INSERT INTO "OsDocumentationTypeGroupDocumentationTypes" ("DocumentationTypeGroupId", "DocumentationTypeId", "DocumentationTypeOrder") VALUES
    (1, 2, 1),
    (1, 3, 2);

INSERT INTO "OsDocumentTypes" ("Text", "ArchiveMonths", "LongestOsYears") VALUES
    ('Policy', 60, 5),
    ('Minutes', 36, 3);

INSERT INTO "BoardMembers" ("Fname", "MiddleInitial", "Lname", "Suffix", "AgencyId", "SectorId", "Position", "Title", "County", "Phone", "Email", "StartTerm", "EndTerm",
    "RepresentativeFname", "RepresentativeLname", "Organization", "Committees", "Geographic", "Disposed", "DateCreated", "BoardStartDate", "Extension") VALUES
    ('Dana', 'R', 'Whitfield', '', 2, 1, 'Chair', 'Commissioner', 'Lancaster', '717-555-0201', 'dana.whitfield@example.org', '2025-01-01', '2027-12-31', '', '', 'Lancaster County', 'Executive', 'Lancaster County', false, now(), '2025-01-01', ''),
    ('Marcus', '', 'Lee', '', 2, 2, 'Treasurer', '', 'Lancaster', '717-555-0202', 'marcus.lee@example.org', '2025-07-01', '2028-06-30', '', '', 'Valley Bank', 'Finance', 'Lancaster', false, now(), '2025-07-01', ''),
    ('Rosa', '', 'Alvarez', '', 2, 3, 'Secretary', '', 'Lebanon', '717-555-0203', 'rosa.alvarez@example.org', '2026-01-01', '2028-12-31', '', '', '', 'Planning', 'Lebanon', false, now(), '2026-01-01', '');
UPDATE "Agencies" SET "MaxBoardMembers" = 9, "PublicBoardMembers" = 3, "PrivateBoardMembers" = 3, "LowIncomeBoardMembers" = 3 WHERE "AgencyId" = 2 AND "MaxBoardMembers" IS NULL;
-- Each seat is a vacancy row (BoardManagementService): the three members fill one seat a sector, two stay open.
INSERT INTO "BoardVacancies" ("AgencyId", "SectorId", "StartDate", "EndDate", "AddedId")
    SELECT 2, m."SectorId", timestamp '2025-01-01', m."BoardStartDate", m."BoardMemberId" FROM "BoardMembers" m WHERE m."AgencyId" = 2
    UNION ALL SELECT 2, s, timestamp '2025-01-01', NULL, NULL FROM (VALUES (1), (1), (2), (2), (3), (3)) v(s);
