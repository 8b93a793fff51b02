#!/usr/bin/env bash
# Starts the whole program: PostgreSQL, the stand-ins, and the web app on http://127.0.0.1:5000
# (the web app makes its database with its migration at start).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build COPOS.sln
dotnet build stubs/ECSStandIn/ECSStandIn.csproj

# The ECS document store stand-in on https://127.0.0.1:5200 (the web app's "Ecs" settings), keeping
# the documents in data/ecs-store; it is stopped when this script ends.
ECS_CERT_PEM=/var/lib/copos/ecs-cert/cert.pem ECS_KEY_PEM=/var/lib/copos/ecs-cert/key.pem ECS_STORE_PATH="$PWD/data/ecs-store" \
    dotnet stubs/ECSStandIn/bin/Debug/net10.0/ECSStandIn.dll --urls https://127.0.0.1:5200 &
ecs_pid=$!
trap 'kill "$ecs_pid" 2>/dev/null || true' EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

cd 001_COPOSWeb && dotnet run --no-build -- --urls http://127.0.0.1:5000
