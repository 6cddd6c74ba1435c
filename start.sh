#!/usr/bin/env bash
# Starts the Job Supervisor website on this machine with its stand-ins: PostgreSQL with the
# settings database, the SQL Server stand-in, the job scheduler stand-in, the site under
# mono-fastcgi-server4, and nginx in front of it on 127.0.0.1. Stops them all on exit (Ctrl-C).
# Run as root. Ports are settings: SITE_PORT (8080), FASTCGI_PORT (9000), JOBSCHEDULER_PORT
# (18900), SQLSERVER_PORT (14330). NO_BUILD=1 skips the build.
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
site=$root/Halcyon.JobSupervisor.UI.Website
export SITE_PORT=${SITE_PORT:-8080} FASTCGI_PORT=${FASTCGI_PORT:-9000}
export JOBSCHEDULER_PORT=${JOBSCHEDULER_PORT:-18900} SQLSERVER_PORT=${SQLSERVER_PORT:-14330}

[ "${NO_BUILD:-}" = 1 ] || dotnet build Backend.slnx -nologo -v quiet
bash stubs/SqlServer/postgres.sh
sed -i "s/Data Source=127.0.0.1,[0-9]*;/Data Source=127.0.0.1,$SQLSERVER_PORT;/" "$site/Web.config"

run=$(mktemp -d)
stop() {
  trap - EXIT INT TERM
  kill $(jobs -p) 2>/dev/null || true
  wait 2>/dev/null || true
  rm -rf "$run"
}
trap stop EXIT INT TERM

mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe --port "$SQLSERVER_PORT" &
mono stubs/JobScheduler/bin/Debug/net48/JobScheduler.exe --port "$JOBSCHEDULER_PORT" --data stubs/JobScheduler/schedule.json &
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &

cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" &

for i in $(seq 1 120); do
  curl -s -o /dev/null "http://127.0.0.1:$SITE_PORT/Account/LogOn" && break
  sleep 1
done
echo "Job Supervisor: http://127.0.0.1:$SITE_PORT/"
wait
