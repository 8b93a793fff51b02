-- Admin tools for trying by hand: the system administrator receives the administrators' e-mails,
-- a CFDA number, and Keystone Valley's quality-control inspectors, one near its end date, one past
-- it and one far from it (the daily script mails the agency about the first two).
UPDATE "Users" SET "AdminEmail" = true WHERE "UserName" = 'copos.sysadmin';
INSERT INTO "CfdaNumbers" ("Cfdaname", "Cfdanumber1", "Inactive") VALUES ('Community Services Block Grant', 93.569, false);
INSERT INTO "QualityControlInspectors" ("AgencyId", "FirstName", "LastName", "QciNo", "CertDate", "EndDate", "Email", "Notes", "Disposed") VALUES
    (2, 'Robin', 'Hale', '1001001', CURRENT_DATE - INTERVAL '3 years' + INTERVAL '10 days', CURRENT_DATE + INTERVAL '10 days', 'robin.hale@example.org', '', false),
    (2, 'Drew', 'Park', '1001002', CURRENT_DATE - INTERVAL '3 years' - INTERVAL '5 days', CURRENT_DATE - INTERVAL '5 days', 'drew.park@example.org', '', false),
    (2, 'Quinn', 'Ellis', '1001003', CURRENT_DATE - INTERVAL '1 year', CURRENT_DATE + INTERVAL '2 years', 'quinn.ellis@example.org', '', false);
