#!/usr/bin/env bash
# Builds the program and its tests, runs every test under Mono and ends with "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build tests/BriviNex.Tests/BriviNex.Tests.csproj -nologo -v quiet || exit 1
gcc -shared -fPIC -o stubs/ptyshim/libptyshim.so stubs/ptyshim/ptyshim.c -ldl || exit 1
mono stubs/RODsoft/bin/Debug/net48/ROD_hmi.exe --register || exit 1   # found by Start RODsoft
out=tests/BriviNex.Tests/bin/Debug/net48
runner=(mono "$out/xunit.console.exe" "$out/BriviNex.Tests.dll" -noappdomain -parallel none)
if [ -z "$DISPLAY" ]; then runner=(xvfb-run -a "${runner[@]}"); fi
# A test host at 10.200.0.2 in a network namespace of its own, reached from 10.200.0.1.
ip netns del brivinex-test 2>/dev/null
ip netns add brivinex-test &&
ip link add brivinex-pc type veth peer name brivinex-host netns brivinex-test &&
ip addr add 10.200.0.1/24 dev brivinex-pc && ip link set brivinex-pc up &&
ip -n brivinex-test addr add 10.200.0.2/24 dev brivinex-host &&
ip -n brivinex-test link set brivinex-host up && ip -n brivinex-test link set lo up || exit 1
trap 'ip netns del brivinex-test' EXIT
log=$(mktemp)
export XDG_DATA_HOME=$(mktemp -d)   # the user settings the tests save
MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/ptyshim/libptyshim.so" timeout 1800 "${runner[@]}" | tee "$log"
status=$?
summary=$(grep -E 'Total: [0-9]+' "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
