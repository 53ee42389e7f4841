#!/usr/bin/env bash
# Builds everything into out/ (the assemblies, and the native engine stand-in through Start.csproj)
# and runs the NUnit tests of src/ under Xvfb, each fixture in a process of its own (WinForms and
# the program's singletons keep state between fixtures). Last line: "N passed, N failed".
cd "$(dirname "$0")"
export MONO_IOMAP=all
if ! dotnet build stubs/Start/Start.csproj -v q -nologo; then
  echo "build failed"; echo "0 passed, 1 failed"; exit 1
fi
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
assembly=out/Dorveren.SunSystems.V4.dll
list=$(mktemp); log=$(mktemp)
mono "$runner" "$assembly" --explore="$list" >/dev/null 2>&1
fixtures=$(grep -o 'type="TestFixture" id="[^"]*" name="[^"]*" fullname="[^"]*"' "$list" | sed -E 's/.*fullname="([^"]*)"/\1/')
passed=0; failed=0
for fixture in $fixtures; do
  # A run whose test agent dies (Mono's WinForms, now and then) is tried once more.
  for try in 1 2; do
    timeout 600 xvfb-run -a mono "$runner" "$assembly" --noresult --where "class == $fixture" > "$log" 2>&1
    summary=$(grep -m1 -E "Test Count: [0-9]+, Passed: [0-9]+, Failed: [0-9]+" "$log")
    [ -n "$summary" ] && break
  done
  if [ -z "$summary" ]; then
    cat "$log"; echo "$fixture: test run crashed"; failed=$((failed + 1)); continue
  fi
  p=$(echo "$summary" | sed -E 's/.*Passed: ([0-9]+).*/\1/')
  f=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  echo "$fixture: $p passed, $f failed"
  [ "$f" -eq 0 ] || sed -n '/Errors, Failures and Warnings/,/Run Settings/p' "$log"
  passed=$((passed + p)); failed=$((failed + f))
done
rm -f "$list" "$log"
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
