#!/bin/bash
# Starts the program as start.sh does, then runs the tests against it. The tests empty the
# database's tables.
set -e
cd "$(dirname "$0")"
./start.sh
dotnet test tests/Tests.csproj -nologo
