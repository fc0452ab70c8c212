#!/usr/bin/env bash
# Starts PostgreSQL (127.0.0.1:5432) and MariaDB (127.0.0.1:3306) for the tests, each with its data
# in /tmp, and the database "backend_test" with user "backend" / password "backend" on both; then the
# SQL Server stand-in of stubs/SqlServer (127.0.0.1:1433), which runs its statements on that PostgreSQL,
# and the licence server's stand-in of stubs/LicenseServer (127.0.0.1:5098), which refuses every licence.
# Safe to run again: a server that already answers is left as it is.
set -euo pipefail
PGDATA=/tmp/backend-pgdata
MYDATA=/tmp/backend-mysqldata
id postgres >/dev/null 2>&1 || useradd -r -m postgres
id mysql >/dev/null 2>&1 || useradd -r mysql
PGBIN=$(dirname "$(command -v initdb || echo /usr/lib/postgresql/15/bin/initdb)")

if ! pg_isready -h 127.0.0.1 -p 5432 -q 2>/dev/null; then
  if [ ! -s "$PGDATA/PG_VERSION" ]; then
    rm -rf "$PGDATA"; mkdir -p "$PGDATA"; chown postgres "$PGDATA"
    su postgres -c "$PGBIN/initdb -D $PGDATA -A trust -U postgres" >/dev/null
  fi
  su postgres -c "$PGBIN/pg_ctl -D $PGDATA -l $PGDATA/log -o '-c listen_addresses=127.0.0.1 -p 5432 -k /tmp' -w start" >/dev/null
  psql -h 127.0.0.1 -U postgres -qc "CREATE USER backend PASSWORD 'backend' SUPERUSER" >/dev/null 2>&1 || true
  psql -h 127.0.0.1 -U postgres -qc "CREATE DATABASE backend_test OWNER backend" >/dev/null 2>&1 || true
  # Password logins for the tests, trust only for the postgres user on loopback.
  printf 'host all postgres 127.0.0.1/32 trust\nhost all all 127.0.0.1/32 scram-sha-256\nlocal all all trust\n' > "$PGDATA/pg_hba.conf"
  su postgres -c "$PGBIN/pg_ctl -D $PGDATA reload" >/dev/null
fi

if ! mysqladmin --protocol=tcp -h 127.0.0.1 -P 3306 -ubackend -pbackend ping >/dev/null 2>&1; then
  if [ ! -d "$MYDATA/mysql" ]; then
    rm -rf "$MYDATA"; mkdir -p "$MYDATA"; chown mysql "$MYDATA" 2>/dev/null || true
    mariadb-install-db --user=mysql --datadir="$MYDATA" --auth-root-authentication-method=normal >/dev/null
  fi
  (mariadbd --user=mysql --datadir="$MYDATA" --bind-address=127.0.0.1 --port=3306 \
     --socket=/tmp/backend-mysql.sock --pid-file=/tmp/backend-mysql.pid >"$MYDATA.log" 2>&1 &)
  for _ in $(seq 60); do
    mysqladmin --socket=/tmp/backend-mysql.sock -uroot ping >/dev/null 2>&1 && break; sleep 1
  done
  mysql --socket=/tmp/backend-mysql.sock -uroot -e "CREATE DATABASE IF NOT EXISTS backend_test;
    CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
    CREATE USER IF NOT EXISTS 'backend'@'localhost' IDENTIFIED BY 'backend';
    GRANT ALL ON *.* TO 'backend'@'127.0.0.1' WITH GRANT OPTION;
    GRANT ALL ON *.* TO 'backend'@'localhost' WITH GRANT OPTION; FLUSH PRIVILEGES;"
fi

if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
  # Built apart from the solution's output, so that a build of the solution leaves the running one alone.
  dotnet build "$(dirname "$0")/../stubs/SqlServer" -o /tmp/backend-sqlserver -nologo -v q >/dev/null
  (dotnet /tmp/backend-sqlserver/SqlServerStandIn.dll >/tmp/backend-sqlserver.log 2>&1 &)
  for _ in $(seq 30); do
    (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 1
  done
fi

if ! (exec 3<>/dev/tcp/127.0.0.1/5098) 2>/dev/null; then
  dotnet build "$(dirname "$0")/../stubs/LicenseServer" -o /tmp/backend-licenseserver -nologo -v q >/dev/null
  (cd /tmp/backend-licenseserver && dotnet LicenseServerStandIn.dll >/tmp/backend-licenseserver.log 2>&1 &)
  for _ in $(seq 30); do
    (exec 3<>/dev/tcp/127.0.0.1/5098) 2>/dev/null && break; sleep 1
  done
fi
