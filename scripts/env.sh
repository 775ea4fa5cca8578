# Addresses and paths shared by start.sh and stop.sh. The site's settings (database, film site) are in its Web.config.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
run=$root/.run
site=$root/VideoClubWeb/src
SITE_PORT=8090
FCGI_PORT=9090
film=$(sed -n 's/.*key="FilmSiteProxy" value="\([^"]*\)".*/\1/p' "$site/Web.config")
film_port=$(echo "$film" | sed 's|.*:\([0-9]*\)/*$|\1|')
pg_port=$(sed -n 's/.*;Port=\([0-9]*\);.*/\1/p' "$site/Web.config")
pg_bin=$(ls -d /usr/lib/postgresql/*/bin | tail -n 1)
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
