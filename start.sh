#!/usr/bin/env bash
# Builds and starts the whole site: MariaDB, the SQL Server replacement, fastcgi-mono-server4 and nginx.
# Settings: WEB_PORT (8080), FASTCGI_PORT (9000), MARIADB_PORT (3307), SQLSERVER_PORT (1433).
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/.run
export WEB_PORT=${WEB_PORT:-8080} FASTCGI_PORT=${FASTCGI_PORT:-9000} MARIADB_PORT=${MARIADB_PORT:-3307} SQLSERVER_PORT=${SQLSERVER_PORT:-1433}
export MARIADB_CONNECTION="Server=127.0.0.1;Port=$MARIADB_PORT;User ID=vet;Password=vet;Database=VetHospital"
mkdir -p "$RUN"

missing=()
command -v mono >/dev/null || missing+=(mono-complete)
command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
command -v nginx >/dev/null || missing+=(nginx-light)
command -v mariadbd >/dev/null || missing+=(mariadb-server)
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

dotnet build Web/Web.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o "$RUN/sqlserver"

wait_for() { for _ in $(seq 1 120); do eval "$1" >/dev/null 2>&1 && return 0; sleep 0.5; done; echo "timed out: $1" >&2; return 1; }

# MariaDB: a data folder of the project's own, bound to 127.0.0.1
new_db=
if [ ! -d "$RUN/mysql" ]; then
    mariadb-install-db --no-defaults --datadir="$RUN/mysql" --auth-root-authentication-method=normal --lower-case-table-names=1 --user=root >/dev/null
    new_db=1
fi
mariadbd --no-defaults --datadir="$RUN/mysql" --socket="$RUN/mysql.sock" --port="$MARIADB_PORT" --bind-address=127.0.0.1 \
    --lower-case-table-names=1 --user=root --pid-file="$RUN/mariadb.pid" --log-error="$RUN/mariadb.log" &
wait_for "mariadb-admin -S '$RUN/mysql.sock' -uroot ping"
if [ -n "$new_db" ]; then
    mariadb -S "$RUN/mysql.sock" -uroot -e "CREATE DATABASE VetHospital CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci; CREATE USER 'vet'@'127.0.0.1' IDENTIFIED BY 'vet'; GRANT ALL ON VetHospital.* TO 'vet'@'127.0.0.1';"
    mariadb -S "$RUN/mysql.sock" -uroot VetHospital < db/schema.sql
fi

# the SQL Server replacement
dotnet "$RUN/sqlserver/SqlServer.dll" > "$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
wait_for "bash -c '</dev/tcp/127.0.0.1/$SQLSERVER_PORT'"

# the web server
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$ROOT/Web" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
sed -e "s#@RUN@#$RUN#g" -e "s#@WEB@#$ROOT/Web#g" -e "s#@WEB_PORT@#$WEB_PORT#g" -e "s#@FASTCGI_PORT@#$FASTCGI_PORT#g" nginx.conf > "$RUN/nginx.conf"
nginx -p "$RUN" -c "$RUN/nginx.conf"
wait_for "curl -sf -o /dev/null http://127.0.0.1:$WEB_PORT/LoginPage.aspx"

echo "Site: http://127.0.0.1:$WEB_PORT/LoginPage.aspx (staff: admin / admin123), owners: http://127.0.0.1:$WEB_PORT/Login.aspx"
