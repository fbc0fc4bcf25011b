#!/usr/bin/env bash
# Stand-in for SQL Server over PostgreSQL: starts a private PostgreSQL cluster and the TDS server
# in front of it (127.0.0.1:1433).
#   start.sh STATE_DIR
# STATE_DIR keeps the cluster, the logs and the PID files. The admin SQL login is
# MIVALIX_SQL_USER (default sa) with password MIVALIX_SQL_PASSWORD (default: made once and kept
# in STATE_DIR/sqlserver/admin.password); it becomes a PostgreSQL superuser role.
# Prints nothing on success; the TDS server's log is STATE_DIR/sqlserver/sqlserver.log.
set -eu
[ $# -ge 1 ] || { echo "usage: $0 STATE_DIR" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
state=$(cd "$1" && pwd)/sqlserver
mkdir -p "$state"
pgbin=${PG_BIN:-$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1)}
[ -x "$pgbin/pg_ctl" ] || { echo "PostgreSQL server not found (apt-get install postgresql)" >&2; exit 1; }
pgport=${MIVALIX_PG_PORT:-5432}  # the first free one from here
listen=${MIVALIX_SQL_LISTEN:-127.0.0.1}
sqlport=${MIVALIX_SQL_PORT:-1433}
admin=${MIVALIX_SQL_USER:-sa}
if [ -n "${MIVALIX_SQL_PASSWORD:-}" ]; then
	password=$MIVALIX_SQL_PASSWORD
elif [ -s "$state/admin.password" ]; then
	password=$(cat "$state/admin.password")
else
	password=$(head -c 12 /dev/urandom | base64 | tr -dc 'A-Za-z0-9')Aa1
fi
(umask 077; printf '%s' "$password" > "$state/admin.password")

as_pg() { runuser -u postgres -- "$@"; }

# The cluster lives where the postgres user can reach it: in STATE_DIR if it can, else in its
# home folder under a name taken from STATE_DIR.
if as_pg test -x "$state" 2>/dev/null && as_pg test -r "$state" 2>/dev/null; then
	pgroot=$state
else
	pghome=$(getent passwd postgres | cut -d: -f6)
	pgroot=$pghome/mivalix-$(printf '%s' "$state" | cksum | cut -d' ' -f1)
	mkdir -p "$pgroot"
	chown postgres: "$pgroot"
fi
pgdata=$pgroot/pgdata
sockdir=$pgroot/run
if [ ${#sockdir} -gt 90 ]; then
	sockdir=${TMPDIR:-/tmp}/mivalix-pg-$(printf '%s' "$state" | cksum | cut -d' ' -f1)
fi
pglog=$pgroot/pglog
mkdir -p "$pgdata" "$sockdir" "$pglog"
chown postgres: "$pgdata" "$sockdir" "$pglog"
chmod 700 "$pgdata"
echo "$pgroot" > "$state/pgroot"

if [ ! -s "$pgdata/PG_VERSION" ]; then
	as_pg "$pgbin/initdb" -D "$pgdata" -U postgres -E UTF8 --locale=C.UTF-8 >"$state/initdb.log" 2>&1 \
		|| { cat "$state/initdb.log" >&2; exit 1; }
	cat > "$pgdata/pg_hba.conf" <<HBA
local all postgres peer
local all all scram-sha-256
host all all 127.0.0.1/32 scram-sha-256
HBA
	chown postgres: "$pgdata/pg_hba.conf"
fi

if as_pg "$pgbin/pg_ctl" -D "$pgdata" status >/dev/null 2>&1; then
	pgport=$(cat "$state/pgport" 2>/dev/null || echo "$pgport")
else
	# another server on the port (Debian's own cluster, say): the next free one
	for _ in $(seq 1 10); do
		(exec 3<>"/dev/tcp/$listen/$pgport") 2>/dev/null || break
		pgport=$((pgport + 1))
	done
	echo "$pgport" > "$state/pgport"
	as_pg "$pgbin/pg_ctl" -D "$pgdata" -l "$pglog/postgres.log" -w -t 60 \
		-o "-c listen_addresses=$listen -c port=$pgport -c unix_socket_directories=$sockdir" start >/dev/null \
		|| { tail -n 20 "$pglog/postgres.log" >&2; exit 1; }
fi
head -n 1 "$pgdata/postmaster.pid" > "$state/postgres.pid"

# the admin SQL login: a superuser role of that name (lower case: SQL logins are case-insensitive)
as_pg "$pgbin/psql" -h "$sockdir" -p "$pgport" -d postgres -q -v ON_ERROR_STOP=1 \
	-v u="$(printf '%s' "$admin" | tr 'A-Z' 'a-z')" -v p="$password" >/dev/null <<'SQL'
SELECT format(CASE WHEN EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'u')
	THEN 'ALTER ROLE %I WITH SUPERUSER LOGIN PASSWORD %L'
	ELSE 'CREATE ROLE %I WITH SUPERUSER LOGIN PASSWORD %L' END, :'u', :'p') \gexec
SQL

# what the T-SQL of the product's scripts needs of the server (compat.sql), in template1, from
# which new databases are made, and in the databases there already
for db in $(as_pg "$pgbin/psql" -h "$sockdir" -p "$pgport" -d postgres -At -c "SELECT datname FROM pg_database WHERE datallowconn"); do
	as_pg "$pgbin/psql" -h "$sockdir" -p "$pgport" -d "$db" -q -v ON_ERROR_STOP=1 <"$here/compat.sql" >/dev/null
done

# the TDS server, built when its sources are newer than the copy it runs from
bindir=$state/bin
if [ ! -f "$bindir/SqlServerStandIn.dll" ] || [ -n "$(find "$here" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$bindir/SqlServerStandIn.dll")" ]; then
	dotnet build "$here/SqlServerStandIn.csproj" -nologo -v q >"$state/build.log" 2>&1 \
		|| { cat "$state/build.log" >&2; exit 1; }
	rm -rf "$bindir"
	cp -r "$here/bin/Debug" "$bindir"
fi

if [ -s "$state/sqlserver.pid" ] && kill -0 "$(cat "$state/sqlserver.pid")" 2>/dev/null; then
	exit 0
fi
nohup dotnet "$bindir/SqlServerStandIn.dll" --listen "$listen" --port "$sqlport" \
	--pg-host "$sockdir" --pg-port "$pgport" --master-database postgres \
	>>"$state/sqlserver.log" 2>&1 </dev/null &
echo $! > "$state/sqlserver.pid"
for _ in $(seq 1 100); do
	sleep 0.2
	kill -0 "$(cat "$state/sqlserver.pid")" 2>/dev/null || break
	if (exec 3<>"/dev/tcp/$listen/$sqlport") 2>/dev/null; then
		exit 0
	fi
done
echo "the SQL Server stand-in did not start; see $state/sqlserver.log" >&2
tail -n 20 "$state/sqlserver.log" >&2
exit 1
