#!/usr/bin/env bash
# Builds the site and serves it on 127.0.0.1:PORT: fastcgi-mono-server4 runs the pages, nginx
# in front of it. Word is the stand-in stubs/commands/WINWORD.EXE. Runs until stopped.
# Usage: ./start.sh PORT
set -euo pipefail
site="$(cd "$(dirname "$0")" && pwd)"
port="$1"
fastcgi_port=$((port + 1))
run="$(mktemp -d /tmp/pdftoword.XXXXXX)"

dotnet build "$site/PdfToWordExample.csproj" -nologo -v quiet >&2

export PATH="$site/../stubs/commands:$PATH"
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fastcgi_port >"$run/fastcgi.log" 2>&1 &
fastcgi_pid=$!
trap 'kill $fastcgi_pid 2>/dev/null; rm -rf "$run"' EXIT

cat > "$run/nginx.conf" <<CONF
daemon off;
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
            index WebForm1.aspx;
            fastcgi_index WebForm1.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF
echo "Serving $site on http://127.0.0.1:$port/WebForm1.aspx" >&2
nginx -c "$run/nginx.conf" -p "$run" -e "$run/error.log"
