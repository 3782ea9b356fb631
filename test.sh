#!/bin/sh
# Builds every part (and the stand-ins in stubs/), then runs all the tests under Mono in Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build MusicRecovery.slnx
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1024x768x24" \
    mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/Tests.dll -noshadow
