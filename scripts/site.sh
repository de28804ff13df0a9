#!/bin/bash
# Starts and stops the web portal on 127.0.0.1:${PORT:-8080}: Mono's fastcgi-mono-server4 runs
# the site (WebPortal/src) behind nginx. Usage: scripts/site.sh start|stop|fetch_jquery
# With VG_REPOSITORY set, the site uses that repository file instead of App_Data/Repository.xml.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
SITE=$ROOT/WebPortal/src
PORT=${PORT:-8080}
RUN=$ROOT/.run/$PORT

# Scripts/jquery-1.6.2.min.js from npm's jquery@1.6.2 (its dist/node-jquery.min.js).
fetch_jquery() {
    local js=$SITE/Scripts/jquery-1.6.2.min.js tmp
    [ -f "$js" ] && return 0
    tmp=$(mktemp -d)
    (cd "$tmp" && npm pack --silent jquery@1.6.2 >/dev/null && tar xzf jquery-1.6.2.tgz package/dist/node-jquery.min.js)
    cp "$tmp/package/dist/node-jquery.min.js" "$js"
    rm -rf "$tmp"
}

start() {
    [ -f "$SITE/bin/WebPortal.dll" ] || (cd "$ROOT" && dotnet build WebPortal/WebPortal.csproj)
    fetch_jquery
    if [ -z "$VG_REPOSITORY" ] && [ ! -f "$SITE/App_Data/Repository.xml" ]; then
        mkdir -p "$SITE/App_Data"
        cp "$ROOT/stubs/Talmerex.VisualGuard.Security/SampleRepository.xml" "$SITE/App_Data/Repository.xml"
    fi
    stop
    mkdir -p "$RUN/tmp"
    # Now and then Mono's fastcgi server drops a request: a thread abort that Response.End left
    # behind on a pool thread ends the next request on that thread before it has answered, and
    # nginx reads "unexpected FastCGI record". nginx then sends the request once more, to the
    # same socket listed a second time as backup.
    cat > "$RUN/nginx.conf" <<CONF
user root;
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events { worker_connections 64; }
http {
  include /etc/nginx/mime.types;
  access_log off;
  client_body_temp_path $RUN/tmp/body;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 4m;
  upstream site {
    server unix:$RUN/fcgi.sock max_fails=0;
    server unix:$RUN/fcgi.sock max_fails=0 backup;
  }
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    index Default.aspx;
    location ~* ^/(bin|obj|App_Data|App_Code|App_GlobalResources)/ { return 404; }
    location / {
      fastcgi_index Default.aspx;
      fastcgi_pass site;
      fastcgi_next_upstream error invalid_header non_idempotent;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
    # Each site gets its own temp dir (Mono keeps the pages it compiles there and clears it on
    # start) and runs in its run dir, where relative paths of the code land.
    export VG_REPOSITORY TMPDIR=$RUN/tmp
    cd "$RUN"
    setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix:"$RUN/fcgi.sock" \
        </dev/null >"$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    nginx -p "$RUN" -e "$RUN/nginx.log" -c "$RUN/nginx.conf"
    for i in $(seq 120); do
        if curl -s -o /dev/null -m 60 -w '%{http_code}' "http://127.0.0.1:$PORT/Default.aspx" | grep -q 200; then
            echo "Web portal at http://127.0.0.1:$PORT/Default.aspx"
            return 0
        fi
        sleep 1
    done
    echo "The site did not answer on port $PORT." >&2
    cat "$RUN/fastcgi.log" "$RUN/nginx.log" >&2
    stop
    return 1
}

stop() {
    local f pid i
    for f in "$RUN/nginx.pid" "$RUN/fastcgi.pid"; do
        [ -f "$f" ] || continue
        pid=$(cat "$f")
        kill "$pid" 2>/dev/null || true
        for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
        rm -f "$f"
    done
    rm -f "$RUN/fcgi.sock"
}

case "$1" in
    start|stop|fetch_jquery) "$1" ;;
    *) echo "Usage: $0 start|stop|fetch_jquery" >&2; exit 2 ;;
esac
