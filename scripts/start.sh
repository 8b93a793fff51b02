#!/usr/bin/env bash
# Starts the whole program: PostgreSQL, the stand-ins, and the web app on http://127.0.0.1:5000
# (the web app makes its database with its migration at start), then loads the sample data once.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build COPOS.sln

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

# The Keystone sign-in stand-in (SERVICE_URL in COPOSWeb/App.config).
dotnet stubs/KeystoneStandIn/bin/Debug/net10.0/KeystoneStandIn.dll --urls http://127.0.0.1:5100 &
pids+=($!)
# The ECS document store stand-in (the web app's "Ecs" settings), keeping documents in data/ecs-store.
ECS_CERT_PEM=/var/lib/copos/ecs-cert/cert.pem ECS_KEY_PEM=/var/lib/copos/ecs-cert/key.pem ECS_STORE_PATH="$PWD/data/ecs-store" \
    dotnet stubs/ECSStandIn/bin/Debug/net10.0/ECSStandIn.dll --urls https://127.0.0.1:5200 &
pids+=($!)
(cd COPOSWeb && exec dotnet run --no-build -- --urls http://127.0.0.1:5000) &
pids+=($!)

for _ in $(seq 1 120); do curl -s -o /dev/null http://127.0.0.1:5000/ && break; sleep 1; done
export PGPASSWORD=copos
sample_loaded=$(psql -h 127.0.0.1 -U copos -d copos -tAc "SELECT 1 FROM \"Agencies\" WHERE \"AgencyName\" = 'Keystone Valley Community Action'")
if [ -z "$sample_loaded" ]; then
    files=(-f stubs/sample-data.sql)
    for f in stubs/sample-*.sql; do [ "$f" = stubs/sample-data.sql ] || files+=(-f "$f"); done
    psql -h 127.0.0.1 -U copos -d copos -q -o /dev/null -v ON_ERROR_STOP=1 "${files[@]}"
fi
wait "${pids[2]}"
