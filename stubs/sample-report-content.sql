-- Report content of the CSBG report 1 (stubs/sample-data.sql) for trying report entry by hand:
-- Module 2 with a matrix section (a target and two quarter columns; its total row is worked out
-- from the rows above it) and a narrative section (a text answer and checkboxes); Module 4 with an
-- FNPI section (target, enrolled and achieving columns; achieving may not exceed enrolled; one
-- question asks for the agency's living wage definition), which the work plan's enrollment goals
-- read too; Module 3, a part without sections that holds the agency's initiatives, with one
-- initiative of Keystone Valley Community Action (agency 2) reporting on its jobs indicator.
-- copos.user may write Module 2 and Module 3 and read Module 4.
DO $$
DECLARE
    part2 int; part3 int; part4 int; matrix int; narrative int; fnpi int;
    target int; q1 int; q2 int; total int; children int; adults int; totalRow int;
    fnpiTarget int; enrolled int; achieving int; leftGroup int; rightGroup int; initiative int;
BEGIN
    INSERT INTO "Parts" ("ReportId", "Ptext", "LinkName", "LinkOrder") VALUES (1, 'Module 2: Services', 'Module 2', 1) RETURNING "PartId" INTO part2;
    INSERT INTO "Parts" ("ReportId", "Ptext", "LinkName", "LinkOrder") VALUES (1, 'Module 3: Community Level Initiatives', 'Module 3', 2) RETURNING "PartId" INTO part3;
    INSERT INTO "Parts" ("ReportId", "Ptext", "LinkName", "LinkOrder") VALUES (1, 'Module 4: Individual and Family Outcomes', 'Module 4', 3) RETURNING "PartId" INTO part4;

    -- Matrix section: rows are questions, columns headings of a quarter.
    INSERT INTO "Sections" ("Sname", "Stext", "PartId", "LinkName", "SectionType", "Sorder", "HelpText")
    VALUES ('Section A: Individuals Served', 'Unduplicated individuals served by the agency.', part2, 'Individuals Served', 1, 1, 'Count each person once.')
    RETURNING "SectionId" INTO matrix;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES (matrix, 'Target', 1, 0, 2) RETURNING "HeadingId" INTO target;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId", "HelpText") VALUES (matrix, 'Served', 2, 1, 2, 'Individuals served in the first quarter.') RETURNING "HeadingId" INTO q1;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES (matrix, 'Served', 3, 2, 2) RETURNING "HeadingId" INTO q2;
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "XmltagName") VALUES (matrix, 'Children (0-17)', 1, 'Children') RETURNING "QuestionId" INTO children;
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "XmltagName") VALUES (matrix, 'Adults (18 and over)', 2, 'Adults') RETURNING "QuestionId" INTO adults;
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "XmltagName") VALUES (matrix, 'Total individuals served', 3, 'Total') RETURNING "QuestionId" INTO totalRow;
    -- The total row is children plus adults, in every column.
    INSERT INTO "Groups" ("GroupType", "ArithmeticOperator") VALUES (1, 1) RETURNING "GroupId" INTO leftGroup;
    INSERT INTO "GroupItems2s" ("GroupId", "QuestionId") VALUES (leftGroup, totalRow);
    INSERT INTO "Groups" ("GroupType", "ArithmeticOperator") VALUES (1, 2) RETURNING "GroupId" INTO rightGroup;
    INSERT INTO "GroupItems2s" ("GroupId", "QuestionId") VALUES (rightGroup, children), (rightGroup, adults);
    INSERT INTO "AutoCompletes" ("Operator", "LeftGroup", "RightGroup", "SectionId", "Corder") VALUES (3, leftGroup, rightGroup, matrix, 1);

    -- Narrative section: a text answer and checkboxes per question.
    INSERT INTO "Sections" ("Sname", "Stext", "PartId", "LinkName", "SectionType", "Sorder")
    VALUES ('Section B: Agency Narrative', 'Tell the story of the agency''s work this year.', part2, 'Agency Narrative', 3, 2)
    RETURNING "SectionId" INTO narrative;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId", "MaxLength") VALUES (narrative, 'Answer', 1, 5, 3, '500');
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES
        (narrative, 'Families', 2, 6, 7), (narrative, 'Seniors', 3, 6, 7), (narrative, 'Veterans', 4, 6, 7);
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "HelpText") VALUES
        (narrative, 'Describe one success of the agency this year and whom it served.', 1, 'At most 500 characters.'),
        (narrative, 'Describe a need in the community the agency could not meet.', 2, NULL);

    -- FNPI section, read by the report and by the work plan's enrollment goals.
    INSERT INTO "Sections" ("Sname", "Stext", "PartId", "LinkName", "SectionType", "Sorder")
    VALUES ('FNPI 1: Employment Indicators', 'Outcomes of the agency''s employment services.', part4, 'Employment Indicators', 1, 1)
    RETURNING "SectionId" INTO fnpi;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId") VALUES (fnpi, 'Target', 1, 0, 2) RETURNING "HeadingId" INTO fnpiTarget;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId", "HeadingTypeId") VALUES (fnpi, 'Enrolled', 2, 1, 2, 3) RETURNING "HeadingId" INTO enrolled;
    INSERT INTO "Headings" ("SectionId", "Htext", "Horder", "QuestionType", "AnswerTypeId", "HeadingTypeId") VALUES (fnpi, 'Achieving', 3, 1, 2, 2) RETURNING "HeadingId" INTO achieving;
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "ShortQuestionText", "XmltagName", "OtherColumn") VALUES
        (fnpi, 'Unemployed youth who obtained employment', 1, '1a', 'FNPI1a', false);
    INSERT INTO "Questions" ("SectionId", "Qtext", "Qorder", "ShortQuestionText", "XmltagName", "OtherColumn", "RequiresLivingWageDefinition") VALUES
        (fnpi, 'Unemployed adults who obtained employment with a living wage', 2, '1b', 'FNPI1b', false, true);
    INSERT INTO "Groups" ("GroupType") VALUES (2) RETURNING "GroupId" INTO leftGroup;
    INSERT INTO "GroupItems2s" ("GroupId", "HeadingId") VALUES (leftGroup, achieving);
    INSERT INTO "Groups" ("GroupType") VALUES (2) RETURNING "GroupId" INTO rightGroup;
    INSERT INTO "GroupItems2s" ("GroupId", "HeadingId") VALUES (rightGroup, enrolled);
    INSERT INTO "Validators" ("Operator", "LeftGroup", "RightGroup", "SectionId", "ErrorMessage", "Severity")
    VALUES (4, leftGroup, rightGroup, fnpi, 'Achieving can''t exceed enrolled.', 3);

    INSERT INTO "UserPermissions" ("PartId", "UserId", "ReadAccess", "WriteAccess", "NoAccess") VALUES
        (part2, 1, true, true, false), (part3, 1, true, true, false), (part4, 1, true, false, false);

    -- Module 3: an initiative of agency 2, started last year, reporting on its jobs indicator.
    INSERT INTO "M3CommunityLevelInitiatives" ("InitiativeName", "AgencyId", "StartDate", "Disposed", "CreatedById", "IsOverrideInitiative")
    SELECT 'Youth Employment Partnership', 2, make_date(extract(year FROM current_date)::int - 1, 3, 1), 0, 4, false
    RETURNING "Id" INTO initiative;
    INSERT INTO "M3CommunityIndicators" ("InitiativeId", "AgencyId", "ReportId", "IndicatorId", "HasReport", "OtherText")
    SELECT initiative, 2, 1, "IndicatorId", 1, '' FROM "M3InitiativeIndicators" WHERE "ShortText" = 'Jobs';
    -- Its details for report 1, without which no page lists it for the report.
    INSERT INTO "M3CommunityDetails" ("InitiativeId", "ReportId", "LastModifiedUserId", "LastModifiedDate", "Completed", "IncludesCsbgFunds", "IncludesCaresFunds",
        "IncludesDisasterSupplementalFunds", "CommunityId", "CommunityOtherText", "DurationId", "DurationNarrative", "Goal", "Impact", "Lesson", "NonReportable",
        "PartnershipTypeId", "PartnerNarrative", "Problem", "ProgressId", "StatusId")
    VALUES (initiative, 1, 4, current_date, false, true, false, false, 4, '', 2, '', 'Summer jobs for 40 young people of the county.', '', '', false,
        3, 'The county workforce board and local employers.', 'Few jobs for young people.', 2, 1);
    INSERT INTO "M3CommunityPartners" ("AgencyId", "InitiativeId", "PartnerType", "ReportId", "Partners")
    VALUES (2, initiative, 5, 1, 'County Workforce Development Board');
END $$;
