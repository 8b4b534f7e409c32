#!/usr/bin/env bash
# Starts the site, runs the tests against it over HTTP, and stops it.
cd "$(dirname "$0")"
./stop.sh
./start.sh || { ./stop.sh; exit 1; }
dotnet test tests/Tests.csproj -nologo
status=$?
./stop.sh
exit $status
