#!/usr/bin/env bash
# Builds the program and starts the launcher from its own folder (needs a display: the desktop's, or Xvfb).
set -e
cd "$(dirname "$0")"
dotnet build WELSAVEX.slnx -v q -nologo
cd 001_WELSAVEX/bin/Debug/net48
MONO_IOMAP=all mono WELSAVEXLauncher.exe
