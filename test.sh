#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono from the output folder, in
# Xvfb with the openbox window manager (it minimizes and maximizes the windows), with a HOME of
# their own and, where it can, in a network namespace of their own (stubs/in-netns.sh). The
# runner is copied beside the tests and runs them in its own application domain, so the program
# finds its files beside the exe as it does when started.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/DalteLio.Tests.csproj -nologo -v q
packages="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
cp "$packages"/xunit.runner.console/2.9.3/tools/net48/* bin/
cd bin
HOME="$(mktemp -d)" MONO_IOMAP=all LANG=en_US.UTF-8 ../stubs/in-netns.sh xvfb-run -a -s "-screen 0 1920x1280x24" \
  bash -c 'openbox >/dev/null 2>&1 & sleep 1; exec mono xunit.console.exe DalteLio.Tests.dll -noappdomain "$@"' test "$@"
