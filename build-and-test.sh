#!/bin/bash
# Builds every project and runs all tests under mono inside a virtual X display.
set -e -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/Tests.csproj -nologo -v q
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# a test stuck at a window nobody answers fails the run instead of holding it
timeout 600 xvfb-run -a mono "$RUNNER" tests/bin/Tests.dll "$@" | tee /tmp/xunit-summary.$$
# the closing line in the plain form: "N passed, N failed"
awk '/Tests  Total:/ { gsub(",", ""); t=$3; e=$5; f=$7; s=$9 } END { printf "%d passed, %d failed, %d skipped\n", t-e-f-s, e+f, s }' /tmp/xunit-summary.$$
rm -f /tmp/xunit-summary.$$
