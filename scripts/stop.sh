#!/usr/bin/env bash
# Stops what start.sh started.
. "$(dirname "$0")/env.sh"
[ -f "$run/nginx.pid" ] && nginx -e "$run/nginx.log" -c "$run/nginx.conf" -s stop
for p in film fastcgi; do [ -f "$run/$p.pid" ] && kill "$(cat "$run/$p.pid")" 2>/dev/null; rm -f "$run/$p.pid"; done
as_pg "$pg_bin/pg_ctl" -D "$run/pg" -w stop >/dev/null 2>&1
exit 0
