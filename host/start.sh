#!/usr/bin/env bash
# Builds the service and starts it with what it needs, on this machine only:
#   PostgreSQL 15 (the SQL Server stand-in's server) on 127.0.0.1:55432, with both catalogs,
#   aiosmtpd (the mail server stand-in) on 127.0.0.1:25, printing each mail to $RUN_DIR/mail.log,
#   fastcgi-mono-server4 on 127.0.0.1:9181 and nginx on http://127.0.0.1:8181/ValteVex.asmx.
# Everything runs from RUN_DIR (default: a folder under the temp folder); host/stop.sh stops it.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN_DIR=${RUN_DIR:-${TMPDIR:-/tmp}/valtevex}
export LANG=en_US.UTF-8 MONO_IOMAP=all
PGBIN=/usr/lib/postgresql/15/bin

"$ROOT/host/stop.sh" >/dev/null 2>&1 || true
rm -rf "$RUN_DIR"; mkdir -p "$RUN_DIR/tmp"
dotnet build "$ROOT/ValteVex.csproj" -nologo -v q

# PostgreSQL refuses to run as root: root runs it as the postgres user.
pgrun() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
mkdir -p "$RUN_DIR/pg"; [ "$(id -u)" = 0 ] && chown postgres "$RUN_DIR/pg"
pgrun "$PGBIN/initdb" -D "$RUN_DIR/pg/data" -U valtevex --auth=trust --no-locale -E UTF8 >/dev/null
pgrun "$PGBIN/pg_ctl" -D "$RUN_DIR/pg/data" -l "$RUN_DIR/pg/log" -w \
  -o "-c listen_addresses=127.0.0.1 -p 55432 -k $RUN_DIR/pg -c datestyle='ISO, MDY'" start >/dev/null
for db in MarketMonitor DiamondIDv2; do
  "$PGBIN/psql" -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p 55432 -U valtevex -d postgres -c "CREATE DATABASE \"$db\""
  "$PGBIN/psql" -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p 55432 -U valtevex -d "$db" -f "$ROOT/stubs/tsql.sql" -f "$ROOT/db/$db.sql" >/dev/null
done

nohup /usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Debugging stdout \
  >"$RUN_DIR/mail.log" 2>&1 & echo $! >"$RUN_DIR/smtp.pid"
nohup fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:9181 \
  >"$RUN_DIR/fastcgi.log" 2>&1 & echo $! >"$RUN_DIR/fastcgi.pid"
nginx -p "$RUN_DIR/" -c "$ROOT/host/nginx.conf" -e "$RUN_DIR/nginx-error.log"

for i in $(seq 60); do
  curl -sf http://127.0.0.1:8181/ValteVex.asmx/GetAuctionYearFilterDB -d customerType=1 >/dev/null && break
  sleep 1
done
curl -sf http://127.0.0.1:8181/ValteVex.asmx/GetAuctionYearFilterDB -d customerType=1 >/dev/null
echo "ValteVex serves http://127.0.0.1:8181/ValteVex.asmx (run folder $RUN_DIR)"
