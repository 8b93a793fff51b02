-- Lookup rows for trying COPOS by hand (not for tests), on top of stubs/sample-data.sql: subjects
-- of the Questions and Comments form, vehicle types, WAP funding sources for vehicles, equipment
-- and subcontractors, equipment and vehicle disposal reasons, and promoted roles for copos.sysadmin
-- (so every Administration link shows).
BEGIN;

INSERT INTO "QcSubjects" ("Text", "Active", "Guidance", "ProgramSpecialist", "HasPromotedRoles", "HasPromotedRolesAndAdminEmails", "MelbenexAdmins",
    "WeatherizationAdmins", "Supervisors", "WeatherizationMonitors", "WorkTypeId") VALUES
    ('Technical problem', true, 'Describe what you did and what you saw.', false, true, false, true, false, false, false, NULL),
    ('Question about the report', true, 'Name the part and section.', true, false, false, true, false, false, false, 1),
    ('Question about the production plan', true, 'Name the production plan.', false, false, false, true, true, false, false, 2);

INSERT INTO "VehicleTypes" ("Name") VALUES ('Car'), ('Pickup truck'), ('Van'), ('Trailer');

INSERT INTO "FundingSources" ("WorkTypeId", "Name", "ForVehicleEquipment", "ForSubContractors") VALUES
    (2, 'DOE', true, true),
    (2, 'LIHEAP', true, true);

INSERT INTO "EquipmentDisposalReasons" ("WorkTypeId", "Name", "HardDelete") VALUES
    (NULL, 'Worn out or broken', false),
    (NULL, 'Sold', false),
    (NULL, 'Entered in error', true);

INSERT INTO "VehicleDisposalReasons" ("WorkTypeId", "Name", "HardDelete", "TransferredToAnotherAgency") VALUES
    (NULL, 'Sold', false, false),
    (NULL, 'Transferred to another agency', false, true),
    (NULL, 'Entered in error', true, false);

UPDATE "Users" SET "HasPromotedRoles" = true WHERE "UserName" = 'copos.sysadmin';

COMMIT;
