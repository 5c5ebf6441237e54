#!/usr/bin/env bash
# Starts the stand-in OLT (stubs/OltStandIn, UDP 127.0.0.1:14114) and the program under Mono, pointed at it by a
# settings.ini next to the program, written at each start, so the code's default addresses are never used.
set -e
cd "$(dirname "$0")"
bash install.sh
export MONO_IOMAP=all
dotnet build 008_PcHostGui/PcHostGui.csproj -nologo -v q
dotnet build stubs/OltStandIn/OltStandIn.csproj -nologo -v q
bin=008_PcHostGui/bin/Debug/net48
printf '[Connections]\nConnections=[127.0.0.1:14113:127.0.0.1:14114:Stand-in OLT:True]\n' > "$bin/settings.ini"
mono stubs/OltStandIn/bin/Debug/net48/OltStandIn.exe 14114 stubs/olt-standin.txt &
standin=$!
trap 'kill $standin' EXIT
sleep 1
if [ -n "$DISPLAY" ]; then mono "$bin/PcHostGui.exe"; else xvfb-run -a mono "$bin/PcHostGui.exe"; fi
