#!/usr/bin/env bash
# Starts the local PostgreSQL that stands in for SQL Server (installing it if it is missing) and
# creates afresh the database that the settings (src/App.config, BDConnection) name: the stand-in's SQL
# (stubs/EnterpriseLibrary.Data/tsql.sql), then the tables of db/tablas and the procedures of
# db/procedimientos. Run as root or with sudo.
set -euo pipefail
cd "$(dirname "$0")/.."

como_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else sudo -u postgres "$@"; fi; }

if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update && apt-get install -y postgresql
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main
pg_lsclusters -h | grep -q "^$version main .* online" || pg_ctlcluster "$version" main start

base=$(sed -n 's/.*name="BDConnection".*Database=\([^;"]*\).*/\1/p' src/App.config)
como_postgres psql -q -v ON_ERROR_STOP=1 <<SQL
drop database if exists $base with (force);
do \$\$ begin
    if not exists (select from pg_roles where rolname = 'puntoventa') then
        create role puntoventa login password 'puntoventa';
    end if;
end \$\$;
create database $base owner puntoventa;
SQL

archivos=(-f stubs/EnterpriseLibrary.Data/tsql.sql)
for archivo in db/tablas/*.sql db/procedimientos/*.sql; do
    [ -e "$archivo" ] && archivos+=(-f "$archivo")
done
PGPASSWORD=puntoventa psql -q -h localhost -U puntoventa -d "$base" -v ON_ERROR_STOP=1 "${archivos[@]}"
echo "base de datos $base lista"
