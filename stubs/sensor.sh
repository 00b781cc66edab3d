#!/usr/bin/env bash
# Plugs a stand-in sensor in, pulls one out, or starts the program with one plugged in.
#   bash stubs/sensor.sh plug [LEVEL_DBM [SERIAL]]   prints the new port
#   bash stubs/sensor.sh pull [PORT]                 the last one plugged when no PORT is given
#   bash stubs/sensor.sh start [LEVEL_DBM]           plugs one and runs the program
# Each sensor is stubs/Sensor on a pseudo-terminal made by socat. The ports are listed, as the
# WMI stand-in reads them, in the file $WIN32_SERIALPORTS (default /tmp/falcon-sensors/ports).
set -e
here=$(cd "$(dirname "$0")" && pwd)
: "${WIN32_SERIALPORTS:=/tmp/falcon-sensors/ports}"
export WIN32_SERIALPORTS
dir=$(dirname "$WIN32_SERIALPORTS")
mkdir -p "$dir"
touch "$WIN32_SERIALPORTS"
case "$1" in
plug)
  n=0
  while [ -e "$dir/ttySENSOR$n" ]; do n=$((n + 1)); done
  port="$dir/ttySENSOR$n"
  serial=${3:-$((12340 + n))}
  nohup socat PTY,link="$port",raw,echo=0 EXEC:"mono $here/Sensor/bin/Debug/net48/Sensor.exe ${2:--20} $serial" >/dev/null 2>&1 &
  echo $! > "$port.pid"
  while [ ! -e "$port" ]; do sleep 0.1; done
  printf '%s\tUSB\\VID_0B5B&PID_FFCB\\%s\n' "$port" "$serial" >> "$WIN32_SERIALPORTS"
  echo "$port"
  ;;
pull)
  port=${2:-$(tail -n 1 "$WIN32_SERIALPORTS" | cut -f 1)}
  grep -v "^$port	" "$WIN32_SERIALPORTS" > "$WIN32_SERIALPORTS.new" || true
  mv "$WIN32_SERIALPORTS.new" "$WIN32_SERIALPORTS"
  kill "$(cat "$port.pid")" 2>/dev/null || true
  rm -f "$port.pid"
  ;;
start)
  bash "$0" plug "${2:--20}" >/dev/null
  LD_PRELOAD="$here/Sensor/bin/Debug/net48/libptyshim.so" MONO_IOMAP=all exec mono "$here/../src/bin/Debug/net48/FalconPowerMeter.exe"
  ;;
*)
  sed -n '2,8p' "$0"
  exit 2
  ;;
esac
