#!/usr/bin/env bash
# Installs from Debian's packages what the build, the tests and the start need; does nothing where they are there.
set -e
need=""
command -v mono >/dev/null && [ -d /usr/lib/mono/4.5 ] || need="$need mono-complete"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
command -v nginx >/dev/null || need="$need nginx"
ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1 || need="$need postgresql"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
