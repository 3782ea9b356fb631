#!/bin/sh
# Starts the wizard under Mono; with no X display it runs inside Xvfb.
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    exec mono iRenew/bin/Debug/net48/iRenew.exe
fi
exec xvfb-run -a -s "-screen 0 1024x768x24" mono iRenew/bin/Debug/net48/iRenew.exe
