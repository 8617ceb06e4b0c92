#!/usr/bin/env bash
# ./run.sh test: set up, build and run the tests. ./run.sh: set up, build and serve
# http://127.0.0.1:8080/ until Ctrl-C. Set-up installs what is missing, starts
# PostgreSQL and creates the role billing, the databases billing and billing_test and their schema.
set -e
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null \
    || ! command -v nginx >/dev/null || ! command -v pg_ctlcluster >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light postgresql
fi
service postgresql start
sql() { su postgres -c "psql -tAc \"$1\""; }
[ -n "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'billing'")" ] || sql "CREATE ROLE billing LOGIN PASSWORD 'billing'"
for database in billing billing_test; do
    if [ -z "$(sql "SELECT 1 FROM pg_database WHERE datname = '$database'")" ]; then
        su postgres -c "createdb -O billing $database"
        PGPASSWORD=billing psql -q -h 127.0.0.1 -U billing -d "$database" -f src/App_Data/schema.sql
    fi
done

if [ "$1" = test ]; then
    exec dotnet test tests/BILLING.API.Tests
fi

dotnet build src
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
trap 'kill $!' EXIT
nginx -p "$PWD" -c nginx.conf
