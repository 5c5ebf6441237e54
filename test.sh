#!/usr/bin/env bash
# Installs what is missing, builds the whole program and runs the tests under Mono; prints "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
bash install.sh || exit 1
dotnet build PcHostGui.sln -nologo -v q || exit 1
export MONO_IOMAP=all
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
# Into a file, not a pipe: a stand-in OLT left by a failed test must not hold the output open.
(cd tests/PcHostGui.Tests/bin/Debug/net48 && timeout 1800 xvfb-run -a mono "$runner" PcHostGui.Tests.dll -parallel none) > "$out" 2>&1
pkill -f "tests/PcHostGui.Tests/bin/Debug/net48/OltStandIn.exe"
cat "$out"
summary=$(grep -E "Total: [0-9]+" "$out" | tail -1)
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary"); errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
[ "$((failed + errors))" -eq 0 ]
