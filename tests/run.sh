#!/usr/bin/env bash
# Builds the program, the display stand-in and the tests, then runs the tests under Xvfb.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
cc -shared -fPIC -o "$root/stubs/ptyshim.so" "$root/stubs/ptyshim.c" -ldl
LD_PRELOAD="$root/stubs/ptyshim.so" MONO_IOMAP=all xvfb-run -a dotnet test "$root/tests/VFD_Setup.Tests"
