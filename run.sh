#!/usr/bin/env bash
# bash run.sh start: serves the site on http://127.0.0.1:8080/ until interrupted.
# bash run.sh test: the same on a new database with an admin (admin/admin), runs the tests, then stops.
set -eu
cd "$(dirname "$0")"
SITE=$PWD/src RUN=$(mktemp -d) URL=http://127.0.0.1:8080/
dotnet build src/MvcApplication2.csproj -nologo -v q
pg_ctlcluster 15 main start || true
psql() { su postgres -c "psql -qtA -c \"$1\""; }
[ "$(psql "SELECT 1 FROM pg_roles WHERE rolname='shop'")" ] || psql "CREATE ROLE shop LOGIN PASSWORD 'shop'"
[ "$1" = test ] && psql "DROP DATABASE IF EXISTS shop"
[ "$(psql "SELECT 1 FROM pg_database WHERE datname='shop'")" ] || psql "CREATE DATABASE shop OWNER shop"
export PGPASSWORD=shop PGOPTIONS=--client-min-messages=warning
command psql -q -h 127.0.0.1 -U shop shop -f src/App_Data/schema.sql
cat > "$RUN/nginx.conf" <<CONF
daemon off; user root; pid $RUN/nginx.pid; error_log $RUN/error.log;
events {}
http {
  access_log off; client_body_temp_path $RUN; fastcgi_temp_path $RUN;
  server {
    listen 127.0.0.1:8080; root $SITE;
    location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass 127.0.0.1:9000; }
  }
}
CONF
fastcgi-mono-server4 /applications=/:$SITE/ /socket=tcp:127.0.0.1:9000 > "$RUN/mono.log" 2>&1 & MONO=$!
nginx -c "$RUN/nginx.conf" & NGINX=$!
trap 'kill $NGINX $MONO; pg_ctlcluster 15 main stop' EXIT; trap exit INT TERM
for i in $(seq 120); do curl -sf $URL > /dev/null && break; sleep 1; done
if [ "$1" = test ]; then
  command psql -q -h 127.0.0.1 -U shop shop -c "INSERT INTO \"Admins\" (\"UserName\", \"Password\") VALUES ('admin', 'admin')"
  dotnet build tests/Tests.csproj -nologo -v q
  SITE_URL=$URL mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll
else
  echo "Serving $URL (Ctrl-C stops)"; wait $NGINX
fi
