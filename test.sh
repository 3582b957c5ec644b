#!/bin/bash
# Builds everything and runs all tests. Needs a display (DISPLAY) with GLX for the chart
# program's and the game's tests.
set -e
cd "$(dirname "$0")"
export DOTNET_ROLL_FORWARD=Major ALSOFT_DRIVERS=null,alsa
dotnet tool restore
# mgcb runs the ffmpeg that its package carries; the package does not keep its execute bit.
find ~/.nuget/packages/dotnet-mgcb -path '*/linux/ff*' -exec chmod +x {} +
dotnet build tests/AirCalc.Tests/AirCalc.Tests.csproj
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe \
	tests/AirCalc.Tests/bin/Debug/net48/AirCalc.Tests.dll -noshadow -appdomains denied
dotnet test tests/Aria.Tests/Aria.Tests.csproj
