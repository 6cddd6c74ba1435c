#!/usr/bin/env bash
# Stand-in for SQL Server: starts Debian's PostgreSQL where it is not running, makes the role and
# database the SQL Server stand-in connects as, and loads settings.sql with the job scheduler
# stand-in's port (JOBSCHEDULER_PORT, default 18900) in the seeded device. Run as root.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
cluster=$(pg_lsclusters --no-header | awk 'NR==1 {print $1" "$2}')
if [ -z "$cluster" ]; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main >/dev/null
  cluster=$(pg_lsclusters --no-header | awk 'NR==1 {print $1" "$2}')
fi
pg_lsclusters --no-header | awk 'NR==1 {print $4}' | grep -q online || pg_ctlcluster $cluster start
for i in $(seq 1 30); do su postgres -c "psql -qtAc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname = 'halcyon'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"create role halcyon login password 'halcyon'\""
su postgres -c "psql -qtAc \"select 1 from pg_database where datname = 'halcyon_settings'\"" | grep -q 1 ||
  su postgres -c "psql -qc 'create database halcyon_settings owner halcyon'"
PGPASSWORD=halcyon psql -h 127.0.0.1 -U halcyon -d halcyon_settings -v ON_ERROR_STOP=1 -q \
  -v scheduler_port="${JOBSCHEDULER_PORT:-18900}" -f "$here/settings.sql"
