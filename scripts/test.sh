#!/usr/bin/env bash
# Builds the solution and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet test COPOS.sln
