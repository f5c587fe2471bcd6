#!/usr/bin/env bash
# Builds and starts the help desk's programs on this machine (127.0.0.1 only).
#   ./run.sh test      build everything, bring up what the tests need (database, site, local mail servers), run the tests
#   ./run.sh web       start the SQL Server stand-in, the web application (fastcgi + nginx); prints the URL
#   ./run.sh service   start the SQL Server stand-in and the mail and escalation service (mono-service)
#   ./run.sh dbtool    open the database tool window (under Xvfb when there is no display)
#   ./run.sh stop      stop what the commands above started
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN="$ROOT/.run"
SQL_PORT=${SQL_PORT:-14330}
FCGI_PORT=${FCGI_PORT:-9090}
WEB_PORT=${WEB_PORT:-8080}
export DB_PASSWORD=${DB_PASSWORD:-HelpDesk#1}
export MONO_IOMAP=all
mkdir -p "$RUN"

build() {
  [ -n "${NO_BUILD:-}" ] && return 0
  (cd "$ROOT" && dotnet build HelpDesk.sln -nologo -v q -clp:ErrorsOnly)
}

wait_port() {  # wait until 127.0.0.1:$1 accepts connections
  for _ in $(seq 1 100); do
    (exec 3<>/dev/tcp/127.0.0.1/"$1") 2>/dev/null && return 0
    sleep 0.3
  done
  echo "nothing listens on 127.0.0.1:$1" >&2; return 1
}

start_db() {
  if ! (exec 3<>/dev/tcp/127.0.0.1/$SQL_PORT) 2>/dev/null; then
    local fresh=""
    # A database folder counts only once db/ was loaded into it completely.
    [ -f "$RUN/sqldata/.loaded" ] || { fresh=1; rm -rf "$RUN/sqldata"; }
    # A fresh database numbers its directories and flat files from 1 again: the import logs named by the old ids go.
    [ -z "$fresh" ] || rm -f "$ROOT"/web/Data/Export/AD_*.txt "$ROOT"/web/Data/Export/FlatFile*.txt
    mkdir -p "$RUN/sqldata"
    nohup mono "$ROOT/stubs/SqlServer/bin/Debug/net48/SqlServer.exe" "$SQL_PORT" "$RUN/sqldata" "$DB_PASSWORD" \
      > "$RUN/sqlserver.log" 2>&1 &
    echo $! > "$RUN/sqlserver.pid"
    wait_port "$SQL_PORT"
    [ -z "$fresh" ] || { DB_PORT=$SQL_PORT "$ROOT/db/load.sh" all && touch "$RUN/sqldata/.loaded"; }
  fi
  return 0
}

start_web() {
  start_db
  if ! (exec 3<>/dev/tcp/127.0.0.1/$FCGI_PORT) 2>/dev/null; then
    nohup fastcgi-mono-server4 /applications=/:"$ROOT/web/" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=true \
      > "$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    wait_port "$FCGI_PORT"
  fi
  mkdir -p "$RUN/nginx"
  cat > "$RUN/nginx/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN/nginx/body; fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy; uwsgi_temp_path $RUN/nginx/uwsgi; scgi_temp_path $RUN/nginx/scgi;
  server {
    listen 127.0.0.1:$WEB_PORT;
    root $ROOT/web;
    index login.aspx Default.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_index login.aspx;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
  [ -f "$RUN/nginx/nginx.pid" ] && kill "$(cat "$RUN/nginx/nginx.pid")" 2>/dev/null && sleep 0.5 || true
  nginx -c "$RUN/nginx/nginx.conf"
  wait_port "$WEB_PORT"
  echo "The help desk runs at http://127.0.0.1:$WEB_PORT/"
}

wait_free() {  # wait until nothing listens on 127.0.0.1:$1
  for _ in $(seq 1 50); do
    (exec 3<>/dev/tcp/127.0.0.1/"$1") 2>/dev/null || return 0
    sleep 0.2
  done
}

stop_all() {
  [ -f "$RUN/nginx/nginx.pid" ] && kill "$(cat "$RUN/nginx/nginx.pid")" 2>/dev/null || true
  for p in fastcgi service sqlserver; do
    [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true
    rm -f "$RUN/$p.pid"
  done
  wait_free "$SQL_PORT"; wait_free "$FCGI_PORT"
  return 0
}

case "${1:-}" in
  test)
    build
    bash "$ROOT/stubs/mailserver-setup.sh"
    bash "$ROOT/stubs/ldap-setup.sh"
    stop_all
    rm -rf "$RUN/sqldata"   # the tests start from a fresh install
    start_web
    trap stop_all EXIT
    set +e
    for try in 1 2; do
      (cd "$ROOT" && xvfb-run -a dotnet test tests/HelpDesk.Tests/HelpDesk.Tests.csproj -nologo --no-build 2>&1) | tee "$RUN/test.log"
      status=${PIPESTATUS[0]}
      # Mono's test host now and then crashes natively (seen about once in fifteen runs); only then run again.
      grep -q "Test host process crashed" "$RUN/test.log" || break
      echo "The test host crashed; running the tests once more."
    done
    set -e
    passed=$(grep -oE "Passed: +[0-9]+" "$RUN/test.log" | awk '{s+=$2} END {print s+0}')
    failed=$(grep -oE "Failed: +[0-9]+" "$RUN/test.log" | awk '{s+=$2} END {print s+0}')
    echo "$passed passed, $failed failed"
    exit "$status" ;;
  web) build; start_web ;;
  service)
    build; start_db
    cd "$ROOT/CyleLia/bin/Debug/net48"
    mono-service -d:"$PWD" -l:"$RUN/service.pid" CyleLia.exe
    echo "The service runs; its log is in $PWD/LogFiles/" ;;
  dbtool)
    build
    if [ -n "${DISPLAY:-}" ]; then mono "$ROOT/DBTool/bin/Debug/net48/DBTool.exe"
    else xvfb-run -a mono "$ROOT/DBTool/bin/Debug/net48/DBTool.exe"; fi ;;
  stop) stop_all ;;
  *) sed -n '2,7p' "$0"; exit 2 ;;
esac
