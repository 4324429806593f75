#!/bin/sh
# Installs what is missing, builds, starts PostgreSQL and the site on http://127.0.0.1:8080/
set -e
cd "$(dirname "$0")"
P="mono-complete mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil postgresql curl"
dpkg -s $P >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $P; }
dotnet build -nologo -v q
service postgresql start
su postgres -c "psql -qc \"CREATE ROLE eventu LOGIN PASSWORD 'eventu'\"" 2>/dev/null || true
su postgres -c "createdb -O eventu eventu" 2>/dev/null && PGPASSWORD=eventu psql -qh 127.0.0.1 -U eventu -f db/schema.sql eventu
pkill -f fastcgi-mono-server4 || true
[ -f /tmp/eventu-nginx.pid ] && nginx -c "$PWD/nginx.conf" -s stop || true
setsid fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 >/tmp/eventu-fastcgi.log 2>&1 &
nginx -c "$PWD/nginx.conf"
for i in $(seq 90); do curl -sfo /dev/null http://127.0.0.1:8080/ && exit; sleep 2; done; exit 1
