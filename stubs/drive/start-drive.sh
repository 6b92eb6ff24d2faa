#!/usr/bin/env bash
# Starts the stand-in servo drive: a socat pseudo-terminal pair whose program end is linked at
# [link-path] (default /dev/ttyUSB0, a name Mono's SerialPort.GetPortNames lists) and the drive
# (Drive.exe, run with mono) on the other end. Builds the LD_PRELOAD shim ptyshim.so (and the drive)
# when missing. Prints shell exports for the caller:
#   eval "$(stubs/drive/start-drive.sh /dev/ttyUSB9)"
#   LD_PRELOAD      the shim, needed in the program's process for SerialPort.Open on the pty
#   DRIVE_CONTROL   the drive's control file (run-time commands, see Drive.cs)
#   DRIVE_PIDS      socat and drive; stop both with: kill $DRIVE_PIDS
# With --build it only builds the shim and prints the LD_PRELOAD export.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
shim="$here/ptyshim.so"
exe="$here/bin/Debug/net48/Drive.exe"

[ "$shim" -nt "$here/ptyshim.c" ] || gcc -shared -fPIC -O2 -o "$shim" "$here/ptyshim.c" -ldl
if [ "${1:-}" = "--build" ]; then
  echo "export LD_PRELOAD=$shim"
  exit 0
fi
[ -f "$exe" ] || dotnet build "$here/Drive.csproj" -nologo -v q >&2

link="${1:-/dev/ttyUSB0}"
run="$(mktemp -d "${TMPDIR:-/tmp}/servo-drive.XXXXXX")"
socat pty,raw,echo=0,link="$link" pty,raw,echo=0,link="$run/drive.pty" </dev/null >"$run/socat.log" 2>&1 &
socat_pid=$!
for _ in $(seq 100); do [ -e "$link" ] && [ -e "$run/drive.pty" ] && break; sleep 0.05; done
mono "$exe" "$run/drive.pty" "$run/control" </dev/null >"$run/drive.log" 2>&1 &
drive_pid=$!
for _ in $(seq 200); do [ -e "$run/control.done" ] && break; sleep 0.05; done
if [ ! -e "$run/control.done" ]; then
  kill "$socat_pid" "$drive_pid" 2>/dev/null || true
  echo "start-drive: the stand-in drive did not start (see $run)" >&2
  exit 1
fi
echo "export LD_PRELOAD=$shim"
echo "export DRIVE_CONTROL=$run/control"
echo "export DRIVE_PIDS=\"$socat_pid $drive_pid\""
echo "stand-in drive on $link (logs in $run)" >&2
