#!/usr/bin/env bash
# Builds the program, starts the weather server stand-in, then the launcher from its own folder
# (needs a display: the desktop's, or Xvfb). The server stops when the launcher ends.
set -e
cd "$(dirname "$0")"
dotnet build WELSAVEX.slnx -v q -nologo
mkdir -p stubs/WeatherServer/files
mono stubs/WeatherServer/bin/Debug/net48/WeatherServer.exe 8123 stubs/WeatherServer/files &
trap 'kill $!' EXIT
cd WELSAVEXLauncher/bin/Debug/net48
# A copy of the runtime named after the launcher, so that other processes see the launcher by its name
# (its check for one already running counts processes by name); copied once, as a running one can't be overwritten.
[ -e WELSAVEXLauncher ] || cp "$(readlink -f "$(command -v mono)")" WELSAVEXLauncher
MONO_IOMAP=all ./WELSAVEXLauncher WELSAVEXLauncher.exe
