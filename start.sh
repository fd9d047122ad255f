#!/usr/bin/env bash
# Builds the program if needed and starts it under Mono from the output folder. The core stand-in
# reads the simulated cameras in stubs/sim-cameras.json unless DALTELIO_SIM_CAMERAS names another
# file. Without a display it runs under xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DalteLio.csproj -nologo -v q > /dev/null
export DALTELIO_SIM_CAMERAS="${DALTELIO_SIM_CAMERAS:-$PWD/stubs/sim-cameras.json}"
export MONO_IOMAP=all LANG=en_US.UTF-8
cd bin
if [ -n "${DISPLAY:-}" ]; then
  exec mono DalteLio.exe "$@"
else
  exec xvfb-run -a -s "-screen 0 1920x1280x24" mono DalteLio.exe "$@"
fi
