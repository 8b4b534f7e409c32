#!/usr/bin/env bash
# Stops what start.sh started, by pid.
cd "$(dirname "$0")/.run" 2>/dev/null || exit 0
for p in nginx fastcgi sqlserver mariadb; do
    [ -f $p.pid ] && kill "$(cat $p.pid)" 2>/dev/null
    rm -f $p.pid
done
for _ in $(seq 1 40); do [ -S mysql.sock ] || break; sleep 0.5; done
exit 0
