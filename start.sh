#!/usr/bin/env bash
# Builds, then (re)starts PostgreSQL, mono-fastcgi-server4 and nginx: the site on http://localhost:8080/
set -e
cd "$(dirname "$0")"
site=$PWD/001_CRUD1/src/CRUD/CRUD1/CRUDSilverlight
dotnet build -v q -nologo
service postgresql start
su postgres -c "createuser mystore; createdb -O mystore mystore; psql -qc \"ALTER USER mystore PASSWORD 'mystore'\"" 2>/dev/null
PGPASSWORD=mystore psql -q -h localhost -U mystore mystore -f 001_CRUD1/src/CRUD/CRUD1/MyStoreModel/MyStore.sql
pkill -f fastcgi-mono-server4 && sleep 1 || true
nginx -c /tmp/crud-nginx.conf -s stop 2>/dev/null || true
setsid fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 >/tmp/crud-fastcgi.log 2>&1 < /dev/null &
cat > /tmp/crud-nginx.conf <<CONF
pid /tmp/crud-nginx.pid;
error_log /tmp/crud-nginx.log;
events {}
http {
  server {
    listen 127.0.0.1:8080;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
nginx -c /tmp/crud-nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null http://localhost:8080/ && exit 0; sleep 1; done
echo "the site did not answer; see /tmp/crud-fastcgi.log" >&2; exit 1
