#!/usr/bin/env bash
# Makes this machine ready to build, test and run COPOS: PostgreSQL 15 installed and started, with
# the role the settings name, npm for the browser libraries the build fetches, and Debian's chromium,
# which writes the PDF files (setting Pdf:ChromiumPath).
set -euo pipefail

if ! command -v npm >/dev/null 2>&1; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq nodejs npm >/dev/null
fi

if ! command -v pg_ctlcluster >/dev/null 2>&1; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
pg_ctlcluster 15 main start 2>/dev/null || true
for _ in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='copos'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"CREATE ROLE copos LOGIN PASSWORD 'copos' CREATEDB\""
# The tests drop their databases WITH (FORCE), which must also end an autovacuum worker there.
su postgres -c "psql -qc 'GRANT pg_signal_backend TO copos'" 2>/dev/null

# The ECS document store stand-in serves https with a self-signed certificate for 127.0.0.1, made
# once in a fixed folder and trusted system-wide; the start command and the tests use it.
if ! command -v openssl >/dev/null 2>&1 || ! command -v update-ca-certificates >/dev/null 2>&1; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssl ca-certificates >/dev/null
fi
bash "$(dirname "$0")/../stubs/ECSStandIn/make-cert.sh" /var/lib/copos/ecs-cert >/dev/null

if ! command -v chromium >/dev/null 2>&1; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq chromium >/dev/null
fi
