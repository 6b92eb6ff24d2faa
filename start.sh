#!/usr/bin/env bash
# Starts the program as its users start it, with its stand-ins: the stand-in drive on a
# pseudo-terminal linked at /dev/ttyUSB0 (with the LD_PRELOAD shim), the host set-up a Windows
# machine would have (the .NET 4 registry key Program.Main checks, APPDATA, MONO_IOMAP=all),
# `ServoUI.exe install` (the built databases into its data folder), then ServoUI.exe from its
# output folder. Needs root (/dev, the machine-wide Mono registry). Without a display it runs
# under xvfb-run.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
out="$root/ServoUI/bin/Debug/net48"
[ -f "$out/ServoUI.exe" ] || dotnet build "$root/ServoUI.slnx" -nologo -v q
export MONO_IOMAP=all
# Help > View help hands the manual to the viewer Mono names here.
export MONO_HELP_VIEWER="${MONO_HELP_VIEWER:-xdg-open}"
export APPDATA="${APPDATA:-$HOME/.servo-appdata}"
mkdir -p "$APPDATA" "/etc/mono/registry/LocalMachine/software/microsoft/net framework setup/ndp/v4.0"
eval "$(bash "$root/stubs/drive/start-drive.sh" "${SERVO_PORT:-/dev/ttyUSB0}")"
trap 'kill $DRIVE_PIDS 2>/dev/null || true' EXIT
echo "stand-in drive control file: $DRIVE_CONTROL" >&2
cd "$out"
mono ServoUI.exe install
if [ -n "${DISPLAY:-}" ]; then mono ServoUI.exe; else xvfb-run -a mono ServoUI.exe; fi
