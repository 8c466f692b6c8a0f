#!/usr/bin/env bash
# Builds everything and runs all tests (arguments go to dotnet test, e.g. --filter); starts the stand-ins the tests use and stops them after.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Backend.sln -v q -nologo

work=$(mktemp -d)
pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done; rm -rf "$work"; }
trap cleanup EXIT

# start NAME COMMAND...: runs a stand-in in the background and waits for its "listening" line
start() {
    local name=$1; shift
    "$@" > "$work/$name.log" 2>&1 &
    pids+=($!)
    for _ in $(seq 1 100); do grep -q listening "$work/$name.log" && return 0; sleep 0.2; done
    cat "$work/$name.log"; return 1
}

# MariaDB for UniC10WcfService
bash .ci/mariadb-setup.sh

# cloud picture service stand-in
export BACKEND_CLOUD_URL=http://127.0.0.1:18080/
start cloud mono stubs/CloudStandIn/bin/Debug/net48/CloudStandIn.exe "$BACKEND_CLOUD_URL"

# the configuration program's tests need a display
xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo "$@"
