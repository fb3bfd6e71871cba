#!/usr/bin/env bash
# Builds the service, starts it with what it needs (host/start.sh), runs the tests against it, and
# stops everything again.
set -uo pipefail
cd "$(dirname "$0")"
trap 'host/stop.sh >/dev/null 2>&1' EXIT
host/start.sh || exit 1
dotnet test tests -nologo
