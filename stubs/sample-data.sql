-- Sample rows for trying COPOS by hand (not for tests): three agencies, this year's CSBG and WAP
-- reporting periods, a user agreement, and one COPOS user of each user type, each tied by its
-- Keystone GUID to an account of the Keystone stand-in (stubs/KeystoneStandIn/accounts.json).
-- copos.norecord has no COPOS user: it is led to request access. scripts/start.sh loads this file
-- once the web app has made the database.
BEGIN;

INSERT INTO "Reports" ("ReportId", "Name", "StartDate", "EndDate", "AdminLock", "QuarterlyReport", "CurrentQuarter", "TargetLockDateApplicable", "WorkTypeId")
SELECT 1, 'CSBG ' || y, make_date(y, 1, 1), make_date(y, 12, 31), false, true, 1, false, 1 FROM (SELECT extract(year FROM current_date)::int AS y) t
UNION ALL
SELECT 2, 'WAP ' || y, make_date(y, 1, 1), make_date(y, 12, 31), false, true, 1, false, 2 FROM (SELECT extract(year FROM current_date)::int AS y) t;

INSERT INTO "Agencies" ("AgencyId", "AgencyName", "ShortText", "WAPShortText", "City", "State", "Disposed", "FirstReportId", "Domains", "OrganizationType") VALUES
    (1, 'State Office of Community Programs', 'SOCP', 'SOCP', 'Harrisburg', 'PA', false, NULL, NULL, NULL),
    (2, 'Keystone Valley Community Action', 'KVCA', 'KVCA', 'Lancaster', 'PA', false, 1, 'example.org', 2),
    (3, 'Riverbend Opportunity Council', 'ROC', 'ROC', 'Williamsport', 'PA', false, 1, 'example.net', 2);

INSERT INTO "AgencyWorkTypes" ("AgencyId", "WorkTypeId") VALUES (1, 1), (1, 2), (2, 1), (2, 2), (3, 1);

INSERT INTO "Users" ("UserId", "AgencyId", "UserName", "Fname", "Lname", "Email", "Phone", "UserTypeId", "Active", "Disposed", "ProgramSpecialist", "WeatherizationMonitor") VALUES
    (1, 2, 'copos.user', 'Alex', 'Morgan', 'alex.morgan@example.org', '717-555-0101', 1, true, false, false, false),
    (2, 1, 'copos.sysadmin', 'Sam', 'Rivera', 'sam.rivera@example.org', '717-555-0102', 2, true, false, true, true),
    (3, 2, 'copos.localadmin', 'Jordan', 'Lee', 'jordan.lee@example.org', '717-555-0103', 3, true, false, false, false),
    (4, 2, 'copos.execdirector', 'Taylor', 'Brooks', 'taylor.brooks@example.org', '717-555-0104', 4, true, false, false, false),
    (5, 1, 'copos.aggregate', 'Casey', 'Nguyen', 'casey.nguyen@example.org', '717-555-0105', 5, true, false, false, false);

-- copos.sysadmin is a program specialist and WAP weatherization monitor, assigned to Keystone Valley.
UPDATE "Agencies" SET "SpecialistId" = 2, "WeatherizationMonitorId" = 2 WHERE "AgencyId" = 2;

INSERT INTO "UserWorkTypes" ("UserId", "WorkTypeId")
SELECT u, w FROM generate_series(1, 5) u, generate_series(1, 2) w;

INSERT INTO "UserKeystoneLoginInformations" ("Username", "FirstName", "LastName", "AgencyId", "Phone", "Email", "UserId", "AccessRequested", "Denied", "KeystoneIduserGuid") VALUES
    ('copos.user', 'Alex', 'Morgan', 2, '717-555-0101', 'alex.morgan@example.org', 1, false, false, 'a1000000-0000-4000-8000-000000000001'),
    ('copos.sysadmin', 'Sam', 'Rivera', 1, '717-555-0102', 'sam.rivera@example.org', 2, false, false, 'a1000000-0000-4000-8000-000000000002'),
    ('copos.localadmin', 'Jordan', 'Lee', 2, '717-555-0103', 'jordan.lee@example.org', 3, false, false, 'a1000000-0000-4000-8000-000000000003'),
    ('copos.execdirector', 'Taylor', 'Brooks', 2, '717-555-0104', 'taylor.brooks@example.org', 4, false, false, 'a1000000-0000-4000-8000-000000000004'),
    ('copos.aggregate', 'Casey', 'Nguyen', 1, '717-555-0105', 'casey.nguyen@example.org', 5, false, false, 'a1000000-0000-4000-8000-000000000005');

INSERT INTO "UserAgreementInfos" ("AgreementId", "FilePath", "EffectiveDate") VALUES (1, '/documents/UserAgreement.html', '2020-01-01');

SELECT setval(pg_get_serial_sequence('"Reports"', 'ReportId'), (SELECT MAX("ReportId") FROM "Reports"));
SELECT setval(pg_get_serial_sequence('"Agencies"', 'AgencyId'), (SELECT MAX("AgencyId") FROM "Agencies"));
SELECT setval(pg_get_serial_sequence('"Users"', 'UserId'), (SELECT MAX("UserId") FROM "Users"));
SELECT setval(pg_get_serial_sequence('"UserAgreementInfos"', 'AgreementId'), (SELECT MAX("AgreementId") FROM "UserAgreementInfos"));

COMMIT;

-- Initiative content for trying module 3 by hand: durations, an indicator and a strategy of each kind.
INSERT INTO "M3InitiativeDurations" ("DurationText") VALUES ('Less than one year'), ('One to three years'), ('More than three years');
INSERT INTO "M3InitiativeIndicators" ("IndicatorText", "Rate", "StrategyType", "ShortText", "Order") VALUES
    ('Jobs created or maintained', 0, 1, 'Jobs', 1),
    ('Households with improved housing', 0, 4, 'Housing', 1);
INSERT INTO "M3InitiativeStrategies" ("StrategyText", "StrategyType", "ShortText", "Order") VALUES
    ('Job fair or employer partnership', 1, 'Job fair', 1),
    ('Housing rehabilitation programme', 4, 'Rehabilitation', 1);
