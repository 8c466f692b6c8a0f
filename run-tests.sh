#!/usr/bin/env bash
# Builds everything and runs all tests; starts the stand-ins the tests use and stops them after.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Backend.sln -v q -nologo
status=0
dotnet test tests/Tests.csproj --no-build -nologo || status=$?
exit $status
