#!/usr/bin/env bash
# Builds everything into out/ (the assemblies, and the native engine stand-in through Start.csproj)
# and runs the NUnit tests of src/ under Xvfb. Last line: "N passed, N failed".
cd "$(dirname "$0")"
export MONO_IOMAP=all
if ! dotnet build stubs/Start/Start.csproj -v q -nologo; then
  echo "build failed"; echo "0 passed, 1 failed"; exit 1
fi
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
log=$(mktemp)
xvfb-run -a mono "$runner" out/Dorveren.SunSystems.V4.dll --noresult 2>&1 | tee "$log"
summary=$(grep -m1 -E "Test Count: [0-9]+, Passed: [0-9]+, Failed: [0-9]+" "$log")
rm -f "$log"
if [ -z "$summary" ]; then echo "test run crashed"; echo "0 passed, 1 failed"; exit 1; fi
passed=$(echo "$summary" | sed -E 's/.*Passed: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
