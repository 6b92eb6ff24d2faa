#!/usr/bin/env bash
# Builds the solution's built projects and runs the tests under Xvfb (net48 on Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export APPDATA="${APPDATA:-$HOME/.servo-appdata}"
mkdir -p "$APPDATA"
dotnet build ServoUI.slnx -nologo -v q
# The tests start the stand-in drive on a pseudo-terminal; SerialPort.Open on it needs the shim.
eval "$(bash stubs/drive/start-drive.sh --build)"
xvfb-run -a dotnet test tests/ServoTests.csproj --no-build -nologo --filter "Category!=Program"
# The program's own run (ProgramFixture) in a second test process.
xvfb-run -a dotnet test tests/ServoTests.csproj --no-build -nologo --filter "Category=Program"
