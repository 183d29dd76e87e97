#!/bin/bash
# ./run.sh start: the database, the build and the site on 127.0.0.1:$PORT (8080) until stopped.
# ./run.sh test: the same in the background, then the tests against it.
set -e
cd "$(dirname "$0")"
export PORT=${PORT:-8080}
PG=$(ls -d /usr/lib/postgresql/*/bin | tail -1)
DB=$PWD/.db
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
stop() {
    set +e
    kill $FCGI
    nginx -p .nginx -c nginx.conf -s stop
    as_postgres $PG/pg_ctl -D $DB stop -m fast
}
trap stop EXIT
trap 'exit 130' INT TERM HUP

if [ ! -d $DB ]; then
    mkdir $DB
    [ $(id -u) = 0 ] && chown postgres $DB
    as_postgres $PG/initdb -D $DB -U postgres -A trust -E UTF8 >/dev/null
    NEW=1
fi
as_postgres $PG/pg_ctl -D $DB -o "-p 54329 -h 127.0.0.1 -k ''" -l $DB/log -w start
[ -n "$NEW" ] && psql -h 127.0.0.1 -p 54329 -U postgres -c "CREATE DATABASE to_web" &&
    psql -h 127.0.0.1 -p 54329 -U postgres -d to_web -v ON_ERROR_STOP=1 -f src/App_Data/schema.sql

dotnet build src -nologo -v q
mkdir -p .nginx
sed "s/@PORT@/$PORT/; s/@FCGI_PORT@/$((PORT + 1))/" nginx.conf > .nginx/nginx.conf
MONO_IOMAP=all fastcgi-mono-server4 --applications=/:$PWD/src --socket=tcp:127.0.0.1:$((PORT + 1)) &
FCGI=$!
nginx -p .nginx -c nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:$PORT/Account/Index && break; sleep 2; done
echo "The site is on http://127.0.0.1:$PORT/"
if [ "$1" = test ]; then dotnet test tests/TO.Web.Tests; else wait $FCGI; fi
