#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:$PORT/ (default 8080): the SQL Server stand-in on 127.0.0.1:1433,
# fastcgi-mono-server4 serving the site, and nginx in front of it. Ctrl-C stops all three.
# Settings: PORT; SITE, the site folder (default site/); DATA, the folder for the database, config and logs (default run/).
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
site=$(cd "${SITE:-$top/site}" && pwd)
data=${DATA:-$top/run}
mkdir -p "$data" "$site/news" "$site/downloads" "$site/shops" "$site/user_files"
data=$(cd "$data" && pwd)
[ -f "$site/bin/site.dll" ] || { echo "site/bin/site.dll is missing: run dotnet build first" >&2; exit 1; }

cat > "$data/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $data/nginx.pid;
error_log $data/nginx-error.log;
events { worker_connections 256; }
http {
    include /etc/nginx/mime.types;
    access_log $data/nginx-access.log;
    client_body_temp_path $data/client_body;
    fastcgi_temp_path $data/fastcgi_temp;
    client_max_body_size 16m;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location /editor/ { alias $top/stubs/editor/; }
        location = / { return 302 /default.aspx; }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$data/fastcgi.sock;
        }
    }
}
CONF

pids=()
stop() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT
trap 'exit 0' INT TERM

python3 "$top/stubs/sqlserver.py" --schema "$site/App_Data/appdata.sql" --db "$data/appdata.sqlite3" &
pids+=($!)
rm -f "$data/fastcgi.sock"
fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$data/fastcgi.sock" > "$data/fastcgi.log" 2>&1 &
pids+=($!)
nginx -c "$data/nginx.conf" -p "$data" -g 'daemon off;' &
pids+=($!)
echo "site on http://127.0.0.1:$port/ (admin / admin); Ctrl-C stops it"
wait -n "${pids[@]}"
