#!/usr/bin/env bash
# Builds the program if needed and starts it under Mono from the output folder, with its
# stand-ins: the core reads the simulated cameras in stubs/sim-cameras.json unless
# DALTELIO_SIM_CAMERAS names another file, and the update, links, offline-notice and report
# services answer from stubs/services/services.json on 127.0.0.1 (port DALTELIO_SERVICES_PORT, default
# 8765), keeping what they receive in DALTELIO_SERVICES_DIR (default /tmp/daltelio-services).
# It runs in a network namespace of its own (stubs/in-netns.sh) when it can, and then a stand-in
# LAN camera answers there (stubs/lan_camera.py). DALTELIO_DIRECT_MODE_ADDRESS sets the address
# the LAN entry tries first (default 192.168.47.1). Without a display it runs under xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
if [ -z "${DALTELIO_IN_NETNS:-}" ]; then
  dotnet build DalteLio.csproj -nologo -v q -clp:ErrorsOnly
  DALTELIO_IN_NETNS=1 exec stubs/in-netns.sh bash "$0" "$@"
fi
export DALTELIO_SIM_CAMERAS="${DALTELIO_SIM_CAMERAS:-$PWD/stubs/sim-cameras.json}"
export DALTELIO_SERVICES_DIR="${DALTELIO_SERVICES_DIR:-/tmp/daltelio-services}"
port="${DALTELIO_SERVICES_PORT:-8765}"
# The service settings point at the stand-in: https://<host>.example/... becomes http://127.0.0.1:<port>/<host>/...
sed -E "s#https://([a-z.]+)\.example/#http://127.0.0.1:$port/\1/#; s#192\.168\.47\.1#${DALTELIO_DIRECT_MODE_ADDRESS:-192.168.47.1}#" src/App.config > bin/DalteLio.exe.config
python3 stubs/services/services.py "$port" stubs/services/services.json "$DALTELIO_SERVICES_DIR" &
services=$!
if [ -n "${DALTELIO_NETNS:-}" ]; then
  python3 stubs/lan_camera.py 127.0.0.1 Cupola360-Demo "$DALTELIO_SERVICES_DIR/camera" &
  services="$services $!"
fi
trap 'kill $services' EXIT
export MONO_IOMAP=all LANG=en_US.UTF-8
cd bin
# The installer's part: a new user gets the default settings files where Mono puts ApplicationData;
# files already there hold the user's settings and are kept.
config="${XDG_CONFIG_HOME:-$HOME/.config}/DalteLio"
mkdir -p "$config"
for file in "Custom config.json" Presets.json; do
  [ -e "$config/$file" ] || cp "customfiles/$file" "$config/"
done
if [ -n "${DISPLAY:-}" ]; then
  mono DalteLio.exe "$@"
else
  xvfb-run -a -s "-screen 0 1920x1280x24" mono DalteLio.exe "$@"
fi
