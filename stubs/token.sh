#!/usr/bin/env bash
# Stand-in for the sign-in service: stubs/token.sh USER_ID APPLICATION_ID PERMISSIONS (comma-separated)
set -eu
key=$(sed -n 's/.*"Key": "\(.*\)".*/\1/p' "$(dirname "$0")/../src/appsettings.json")
b64() { openssl base64 -A | tr '+/' '-_' | tr -d '='; }
body=$(printf '{"alg":"HS256"}' | b64).$(printf '{"sub":"%s","ApplicationId":"%s","permission":[%s],"exp":%s}' \
    "$1" "$2" "$3" $(($(date +%s) + 3600)) | b64)
echo "$body.$(printf %s "$body" | openssl dgst -sha256 -hmac "$key" -binary | b64)"
