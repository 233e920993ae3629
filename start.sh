#!/usr/bin/env bash
# Builds the program and the stand-ins, starts the scanner stand-in (TCP on 127.0.0.1:9008, serial
# lines Y3 /dev/ttyS90 and Y4 /dev/ttyS91) and the program; stops the stand-in when the program
# ends. Run as root (serial links in /dev, the stand-in's network address). Options go to the
# stand-in, e.g. --version 01.00.00.
set -e
cd "$(dirname "$0")"
# Help opens its PDF files through xdg-open in a PDF viewer.
if ! command -v xdg-open > /dev/null || ! command -v mupdf > /dev/null; then
    apt-get update -qq && apt-get install -y -qq xdg-utils mupdf > /dev/null
fi
dotnet build src/BriviNex.csproj -nologo -v quiet
dotnet build stubs/RodDevice/RodDevice.csproj -nologo -v quiet
dotnet build stubs/RODsoft/RODsoft.csproj -nologo -v quiet
gcc -shared -fPIC -o stubs/ptyshim/libptyshim.so stubs/ptyshim/ptyshim.c -ldl
mono stubs/RODsoft/bin/Debug/net48/ROD_hmi.exe --register
stubs/RodDevice/run.sh "$@" &
device=$!
trap 'kill -TERM $device 2>/dev/null; wait $device 2>/dev/null' EXIT
sleep 2
program=(mono src/bin/Debug/net48/BriviNex.exe)
if [ -z "$DISPLAY" ]; then program=(xvfb-run -a "${program[@]}"); fi
MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/ptyshim/libptyshim.so" "${program[@]}"
