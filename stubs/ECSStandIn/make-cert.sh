#!/usr/bin/env bash
# Stand-in for the ECS document store: makes its self-signed https certificate.
#
# Usage: make-cert.sh FOLDER
# Writes FOLDER/cert.pem and FOLDER/key.pem for 127.0.0.1 (SAN IP:127.0.0.1, DNS:localhost)
# unless they are there already, and trusts the certificate system-wide (needs root), so that
# .NET's HttpClient and WCF accept it. Run the stand-in with
#   ECS_CERT_PEM=FOLDER/cert.pem ECS_KEY_PEM=FOLDER/key.pem
set -euo pipefail

folder="${1:?usage: $0 FOLDER}"
mkdir -p "$folder"
cert="$folder/cert.pem"
key="$folder/key.pem"

if [ ! -s "$cert" ] || [ ! -s "$key" ]; then
    # openssl prints its key-making progress on stderr: shown only when it fails.
    if ! out=$(openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 825 \
            -keyout "$key" -out "$cert" \
            -subj "/CN=127.0.0.1" \
            -addext "subjectAltName=IP:127.0.0.1,DNS:localhost" 2>&1); then
        echo "$out" >&2
        exit 1
    fi
    chmod 600 "$key"
fi

# update-ca-certificates takes only *.crt files from this folder.
trusted=/usr/local/share/ca-certificates/ecs-standin.crt
if ! cmp -s "$cert" "$trusted"; then
    cp "$cert" "$trusted"
    update-ca-certificates >/dev/null
fi
echo "$cert"
