#!/usr/bin/env bash
# Starts the database, the film-site stand-in and the web site (built beforehand), then prints the site's address.
set -e
. "$(dirname "$0")/env.sh"
mkdir -p "$run"
if [ ! -d "$run/pg" ]; then
  mkdir "$run/pg" && chown postgres "$run/pg" 2>/dev/null || true
  as_pg "$pg_bin/initdb" -D "$run/pg" -U postgres --auth=trust >/dev/null
fi
as_pg "$pg_bin/pg_ctl" -D "$run/pg" -l "$run/pg/log" -w -o "-p $pg_port -k $run/pg -c listen_addresses=127.0.0.1" start >/dev/null
psql="psql -h 127.0.0.1 -p $pg_port -U postgres -qtA"
if [ -z "$($psql -c "select 1 from pg_database where datname = 'video'")" ]; then
  $psql -c "create database video"
  $psql -d video -f "$site/App_Data/Movies.sql"
fi
mono "$root/stubs/FilmSite/bin/Debug/FilmSite.exe" "$film_port" "$root/stubs/FilmSite/catalogue.txt" >"$run/film.log" 2>&1 &
echo $! >"$run/film.pid"
HOME=$run TMPDIR=$run MONO_DISABLE_SHARED_AREA=1 fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$FCGI_PORT >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
sed -e "s|@RUN@|$run|g; s|@SITE_PORT@|$SITE_PORT|; s|@FCGI_PORT@|$FCGI_PORT|" "$root/scripts/nginx.conf" >"$run/nginx.conf"
nginx -e "$run/nginx.log" -c "$run/nginx.conf"
for i in $(seq 120); do
  curl -sf -o /dev/null "http://127.0.0.1:$SITE_PORT/Default.aspx" && break
  sleep 1
done
echo "http://127.0.0.1:$SITE_PORT/Default.aspx"
