#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono (in Xvfb) from the output folder.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/DalteLio.Tests.csproj -nologo -v q
packages="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
cd bin
MONO_IOMAP=all LANG=en_US.UTF-8 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" DalteLio.Tests.dll "$@"
