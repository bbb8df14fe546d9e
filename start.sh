#!/usr/bin/env bash
# Starts the ranking server stand-in on 127.0.0.1 and the stand-in host with the extension loaded.
# Build first (dotnet build). Without a display it runs under xvfb-run.
set -eu
cd "$(dirname "$0")"
port=${RANKED_PORT:-8765}
bin=stubs/VegasHost/bin/Debug/net48
mono stubs/RankingServer/bin/Debug/net48/RankingServer.exe "$port" &
server=$!
trap 'kill $server' EXIT
export RANKED_API=http://127.0.0.1:$port/api/ranked
# Without a sound card the sounds go to a stand-in device that discards them
[ -e /dev/snd ] || export ALSA_CONFIG_PATH=/usr/share/alsa/alsa.conf:$PWD/stubs/sound/null.conf
if [ -n "${DISPLAY:-}" ]; then mono $bin/VegasHost.exe $bin/TeldaRen.dll
else xvfb-run -a mono $bin/VegasHost.exe $bin/TeldaRen.dll; fi
