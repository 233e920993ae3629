#!/usr/bin/env bash
# Starts the scanner stand-in (RodDevice: a stand-in for the laser scanner for running and testing
# the configuration program, not the device's firmware) together with two serial line pairs made
# by socat, one for Y3 (configuration) and one for Y4 (configuration and process data). The
# program opens the PC side (/dev/ttyS90, /dev/ttyS91: Mono lists /dev/ttyS<N> as serial ports),
# the stand-in the device side. Builds nothing: run `dotnet build` in this folder first.
# Needs root (links in /dev). Options are passed on to the stand-in, e.g.
#   ./run.sh --version 01.00.00 --rate 5 --address 0.0.0.0
# Run the program with the modem-line shim preloaded (see ../ptyshim), e.g.
#   MONO_IOMAP=all LD_PRELOAD=<folder>/libptyshim.so mono BriviNex.exe
# Ctrl-C stops the stand-in and removes the serial pairs.
set -u

here=$(cd "$(dirname "$0")" && pwd)
Y3_PC=${Y3_PC:-/dev/ttyS90}
Y4_PC=${Y4_PC:-/dev/ttyS91}
Y3_DEVICE=${Y3_DEVICE:-/dev/scanner-y3}
Y4_DEVICE=${Y4_DEVICE:-/dev/scanner-y4}

exe=${RODDEVICE_EXE:-}
if [ -z "$exe" ]; then
    for candidate in "$here/bin/Release/net48/RodDevice.exe" "$here/bin/Debug/net48/RodDevice.exe"; do
        if [ -f "$candidate" ]; then exe=$candidate; break; fi
    done
fi
if [ -z "$exe" ] || [ ! -f "$exe" ]; then
    echo "RodDevice.exe not found; build it first: (cd $here && dotnet build)" >&2
    exit 1
fi
if [ "$(id -u)" != 0 ]; then
    echo "run.sh needs root (it makes links in /dev)" >&2
    exit 1
fi
if ! command -v socat >/dev/null; then
    apt-get update && apt-get install -y socat || exit 1
fi

pids=()
cleanup() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null; done
    wait 2>/dev/null
}
trap cleanup EXIT
trap 'exit 130' INT TERM

for link in "$Y3_PC" "$Y4_PC" "$Y3_DEVICE" "$Y4_DEVICE"; do
    if [ -L "$link" ] && [ ! -e "$link" ]; then
        rm -f "$link"   # dangling, left over from an earlier run
    elif [ -e "$link" ]; then
        echo "$link is in use (another run.sh?); stop that or choose other names with Y3_PC, Y4_PC, Y3_DEVICE, Y4_DEVICE" >&2
        exit 1
    fi
done

socat pty,raw,echo=0,link="$Y3_PC" pty,raw,echo=0,link="$Y3_DEVICE" & pids+=($!)
socat pty,raw,echo=0,link="$Y4_PC" pty,raw,echo=0,link="$Y4_DEVICE" & pids+=($!)

for _ in $(seq 50); do
    [ -e "$Y3_PC" ] && [ -e "$Y3_DEVICE" ] && [ -e "$Y4_PC" ] && [ -e "$Y4_DEVICE" ] && break
    sleep 0.1
done
if ! [ -e "$Y3_PC" ] || ! [ -e "$Y3_DEVICE" ] || ! [ -e "$Y4_PC" ] || ! [ -e "$Y4_DEVICE" ]; then
    echo "socat did not make the serial pairs" >&2
    exit 1
fi

echo "Serial ports to choose in the program: Y3 -> $Y3_PC, Y4 -> $Y4_PC"
mono "$exe" --y3 "$Y3_DEVICE" --y4 "$Y4_DEVICE" "$@" & pids+=($!)
wait "${pids[2]}"
