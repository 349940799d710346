#!/bin/bash
# The README's start command: runs the built program against the device stand-in
# (stubs/device.py), which plays the instrument on a pty registered as the USB serial adapter and
# on the loopback port that the IrDAComm stand-in takes for the infrared link. Its arguments go
# to the program (e.g. /NOEN), and DEVICE_ARGS to the stand-in (e.g. DEVICE_ARGS="--en 1").
# The INI file and the stand-in's device-image.txt land in the current folder.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$stubs")
if [ -z "$DISPLAY" ]; then
	echo "No display: run it as xvfb-run -a $0 $*" >&2
	exit 1
fi
[ -f "$stubs/ptyshim.so" ] || gcc -shared -fPIC -o "$stubs/ptyshim.so" "$stubs/ptyshim.c" -ldl
# The stand-in is told the model and the adapter's VID/PID from the program's own settings.
setting() {
	awk -v name="$1" '/DefaultSettingValueAttribute/ { split($0, a, "\""); value = a[2] }
		$0 ~ "public .* " name " \\{" { print value }' "$root/src/Properties/Settings.Designer.cs"
}
export MONO_REGISTRY_PATH=$(mktemp -d)
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("localhost", 0)); print(s.getsockname()[1])')
python3 "$stubs/device.py" --vidpid "$(setting COMM_SEARCH__VIDPID)" --model "$(setting MODEL_NAME)" \
	--irda-port "$port" --image device-image.txt $DEVICE_ARGS &
device=$!
trap 'kill $device 2>/dev/null; wait $device; rm -rf "$MONO_REGISTRY_PATH"' EXIT
until (exec 3<>/dev/tcp/localhost/$port) 2>/dev/null; do
	kill -0 $device
	sleep 0.1
done
IRDA_STANDIN=localhost:$port LD_PRELOAD=$stubs/ptyshim.so mono "$root/src/bin/Debug/net48/ProgramLoader.exe" "$@"
