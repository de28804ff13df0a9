#!/bin/bash
# Builds every part and runs the tests under Mono: scripts/test.sh [xunit.console options]
set -e
cd "$(dirname "$0")/.."
dotnet build WebPortal/WebPortal.csproj
scripts/site.sh fetch_jquery
dotnet build tests/Security.Tests.csproj
for project in examples/*/*.csproj; do dotnet build "$project"; done
# -noappdomain: when Mono unloads a test domain, it aborts the domain's threads, and now and then
# that crashes the runner or leaves it spinning after the last test.
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Security.Tests.dll -noappdomain "$@"
