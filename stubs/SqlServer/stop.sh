#!/usr/bin/env bash
# Stand-in for SQL Server over PostgreSQL: stops the TDS server and the PostgreSQL cluster that
# start.sh started.
#   stop.sh STATE_DIR
set -u
[ $# -ge 1 ] || { echo "usage: $0 STATE_DIR" >&2; exit 2; }
[ -d "$1/sqlserver" ] || exit 0
state=$(cd "$1/sqlserver" && pwd)
if [ -s "$state/sqlserver.pid" ]; then
	pid=$(cat "$state/sqlserver.pid")
	if kill -0 "$pid" 2>/dev/null; then
		kill "$pid"
		for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
	fi
	rm -f "$state/sqlserver.pid"
fi
pgbin=${PG_BIN:-$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1)}
if [ -s "$state/pgroot" ]; then
	pgdata=$(cat "$state/pgroot")/pgdata
	if [ -s "$pgdata/postmaster.pid" ]; then
		runuser -u postgres -- "$pgbin/pg_ctl" -D "$pgdata" -m fast -w stop >/dev/null
	fi
	rm -f "$state/postgres.pid"
fi
exit 0
