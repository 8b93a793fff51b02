#!/usr/bin/env bash
# Starts the whole program: PostgreSQL, the stand-ins, and the web app on http://127.0.0.1:5000
# (the web app makes its database with its migration at start).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build COPOS.sln
cd 001_COPOSWeb && exec dotnet run --no-build -- --urls http://127.0.0.1:5000
