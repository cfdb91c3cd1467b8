#!/bin/bash
# Installs what is missing, starts PostgreSQL, loads the schema, builds, and serves the site
# at http://127.0.0.1:8080 through fastcgi-mono-server4 and nginx. Run again, it restarts both.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=$ROOT/.run

if ! dpkg -s mono-complete mono-fastcgi-server4 nginx-light postgresql > /dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light postgresql
fi

# Database: the cluster Debian made, a role and database named hrweb (see Web.config), the schema.
PGVER=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_ctlcluster "$PGVER" main status > /dev/null 2>&1 || pg_ctlcluster "$PGVER" main start
psql_admin() { su postgres -c "psql -q -v ON_ERROR_STOP=1 $*"; }
if [ -z "$(psql_admin "-tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'hrweb'\"")" ]; then
    psql_admin "-c \"CREATE ROLE hrweb LOGIN PASSWORD 'hrweb'\""
    psql_admin "-c \"CREATE DATABASE hrweb OWNER hrweb\""
fi
PGPASSWORD=hrweb psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U hrweb -d hrweb -f Database/schema.sql

dotnet build Web.csproj -nologo -v q

# Web server: stop what the last run started, then start the Mono FastCGI host and nginx.
mkdir -p "$RUN"
for name in fastcgi nginx; do
    if [ -f "$RUN/$name.pid" ]; then
        kill "$(cat "$RUN/$name.pid")" 2> /dev/null || true
        rm -f "$RUN/$name.pid"
    fi
done
sleep 1
cat > "$RUN/nginx.conf" <<CONF
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/client_body;
    fastcgi_temp_path $RUN/fastcgi_temp;
    proxy_temp_path $RUN/proxy_temp;
    uwsgi_temp_path $RUN/uwsgi_temp;
    scgi_temp_path $RUN/scgi_temp;
    server {
        listen 127.0.0.1:8080;
        location / {
            root $ROOT;
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -c "$RUN/nginx.conf" -p "$RUN"

# Ready when the first page answers (the runtime compiles it on the first request).
for i in $(seq 1 60); do
    if curl -s -o /dev/null http://127.0.0.1:8080/Transactions/TA/UI/Transactions/BonusLeaveList.aspx; then
        echo "Serving http://127.0.0.1:8080"
        exit 0
    fi
    sleep 2
done
echo "The site did not answer; see $RUN/fastcgi.log and $RUN/nginx-error.log" >&2
exit 1
