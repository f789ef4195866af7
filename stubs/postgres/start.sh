#!/usr/bin/env bash
# Stand-in for SQL Server: starts the machine's PostgreSQL cluster and makes sure that the role
# and database the tests and the example use exist (user ralvolio, password ralvolio, database
# ralvolio on 127.0.0.1:5432). The schema itself is laid by schema.sql.
set -euo pipefail
version=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_ctlcluster "$version" main start >/dev/null 2>&1 || true
for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
psql_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
if [ -z "$(psql_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'ralvolio'")" ]; then
    psql_postgres -c "CREATE ROLE ralvolio LOGIN PASSWORD 'ralvolio'"
fi
if [ -z "$(psql_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'ralvolio'")" ]; then
    psql_postgres -c "CREATE DATABASE ralvolio OWNER ralvolio"
fi
