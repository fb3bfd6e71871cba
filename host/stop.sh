#!/usr/bin/env bash
# Stops what host/start.sh started.
RUN_DIR=${RUN_DIR:-${TMPDIR:-/tmp}/valtevex}
[ -f "$RUN_DIR/nginx.pid" ] && nginx -p "$RUN_DIR/" -c "$(cd "$(dirname "$0")" && pwd)/nginx.conf" -e "$RUN_DIR/nginx-error.log" -s stop
for p in fastcgi smtp; do [ -f "$RUN_DIR/$p.pid" ] && kill "$(cat "$RUN_DIR/$p.pid")" 2>/dev/null; rm -f "$RUN_DIR/$p.pid"; done
if [ -d "$RUN_DIR/pg/data" ]; then
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$RUN_DIR/pg/data" -m fast stop
  else /usr/lib/postgresql/15/bin/pg_ctl -D "$RUN_DIR/pg/data" -m fast stop; fi
fi
exit 0
