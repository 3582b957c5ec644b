#!/bin/bash
# Builds everything and runs all tests. Needs a display (DISPLAY) for the chart program's tests.
set -e
cd "$(dirname "$0")"
dotnet build tests/AirCalc.Tests/AirCalc.Tests.csproj
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe \
	tests/AirCalc.Tests/bin/Debug/net48/AirCalc.Tests.dll -noshadow -appdomains denied
