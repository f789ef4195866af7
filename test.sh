#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL, builds the whole solution and runs every test.
set -euo pipefail
cd "$(dirname "$0")"
missing=()
for package in mono-devel postgresql nginx-light mono-fastcgi-server4; do
    dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi
stubs/postgres/start.sh
dotnet test Ralvolio.slnx
