#!/usr/bin/env bash
# ./run.sh start : builds, creates the database when it is missing, starts the directory stand-in,
#                  fastcgi-mono-server4 and nginx on 127.0.0.1, prints the page's address; Ctrl-C stops.
# ./run.sh test  : the same, then runs all the tests against it and stops it after.
# Ports are settings: SITE_PORT, FCGI_PORT, LDAP_PORT.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
SITE=$ROOT/FilesToOracleWeb/src
RUN=$ROOT/.run
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
LDAP_PORT=${LDAP_PORT:-3389}
export MONO_IOMAP=all

dotnet build FilesToOracleWeb.slnx -nologo -v q

mkdir -p "$SITE/App_Data"
DB=$SITE/App_Data/FilesToOracle.db
if [ ! -f "$DB" ]; then
    sqlite3 "$DB" < "$SITE/SQLCommands/Schema.sql"
    sqlite3 "$DB" < stubs/Database/Dictionary.sql
fi

cat > "$SITE/App_Data/Local.config" <<CONF
<appSettings>
  <add key="ActiveDirectoryServer" value="127.0.0.1:$LDAP_PORT/dc=example,dc=com" />
  <add key="PathToWorkProcess" value="$ROOT/stubs/Worker/bin/Worker.exe" />
</appSettings>
CONF

mkdir -p "$RUN/ldap" "$RUN/nginx"
stop() { kill $(jobs -p) 2>/dev/null || true; [ -f "$RUN/slapd.pid" ] && kill "$(cat "$RUN/slapd.pid")" 2>/dev/null || true; }
trap stop EXIT

rm -rf "$RUN/ldap"/* && slapadd -f stubs/Directory/slapd.conf -l stubs/Directory/people.ldif
slapd -f stubs/Directory/slapd.conf -h "ldap://127.0.0.1:$LDAP_PORT/"

(exec fastcgi-mono-server4 /applications=/:"$SITE"/ /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1) &

cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
nginx -c "$RUN/nginx.conf" &

URL=http://127.0.0.1:$SITE_PORT/dafault.aspx
for i in $(seq 120); do curl -sf -o /dev/null "$URL" && break; sleep 1; done
echo "The site: $URL"

if [ "${1:-start}" = test ]; then
    SITE_URL=$URL dotnet test tests/FilesToOracleWeb.Tests/FilesToOracleWeb.Tests.csproj -nologo
else
    wait
fi
