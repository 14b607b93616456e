#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:$PORT (default 8080). nginx stands in for IIS and hands every
# request to fastcgi-mono-server4, which runs the ASP.NET site on 127.0.0.1:$FASTCGI_PORT (default PORT+1).
# Usage: [PORT=8080] ./run-site.sh [site folder, default src]
# nginx.conf, the logs and the event log (eventlog/) go to $RUN_DIR (default /tmp/webslideprojector-$PORT).
set -e
site=$(realpath "${1:-$(dirname "$0")/src}")
port=${PORT:-8080}
fcgi=${FASTCGI_PORT:-$((port + 1))}
run=${RUN_DIR:-/tmp/webslideprojector-$port}
mkdir -p "$run/eventlog"
cat > "$run/nginx.conf" <<CONF
daemon off;
user root;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      fastcgi_pass 127.0.0.1:$fcgi;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null' EXIT
MONO_EVENTLOG_TYPE=local:$run/eventlog fastcgi-mono-server4 /applications=/:$site/ /socket=tcp:127.0.0.1:$fcgi &
nginx -c "$run/nginx.conf" &
wait -n
