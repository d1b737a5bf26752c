#!/usr/bin/env bash
# Builds the program and the display stand-in, starts the stand-in in the program's folder, then the
# program there; the stand-in stops when the program exits.
# Usage: stubs/start.sh [--firmware 0..5] [--model NAME] [--port COM7]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
app="$root/src/VFD_Setup/bin/Debug/net48"
dotnet build "$root/src/VFD_Setup/VFD_Setup.csproj" -nologo -v q
dotnet build "$root/stubs/VirtualDisplay/VirtualDisplay.csproj" -nologo -v q
cp "$root/stubs/VirtualDisplay/bin/Debug/net48/VirtualDisplay.exe" "$app/"
cc -shared -fPIC -o "$app/ptyshim.so" "$root/stubs/ptyshim.c" -ldl
cd "$app"
mono VirtualDisplay.exe "$@" &
display=$!
trap 'kill $display 2>/dev/null' EXIT
sleep 2
LD_PRELOAD="$app/ptyshim.so" MONO_IOMAP=all mono VFD_Setup.exe
