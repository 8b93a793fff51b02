-- Counties for trying the organisation record by hand (J28): a few counties, and those the two
-- sample agencies serve for CSBG and WAP.
INSERT INTO "Counties" ("CountyName") VALUES ('Adams'), ('Berks'), ('Cumberland'), ('Dauphin'), ('Lancaster'), ('Lebanon'), ('Lycoming'), ('Union'), ('York');

INSERT INTO "AgencyCounties" ("AgencyId", "CountyId", "WorkTypeId")
SELECT a, c."CountyId", w FROM (VALUES (2, 'Lancaster', 1), (2, 'Lebanon', 2), (3, 'Lycoming', 1), (3, 'Union', 1)) v(a, name, w)
JOIN "Counties" c ON c."CountyName" = v.name;
