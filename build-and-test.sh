#!/usr/bin/env bash
# Builds every part and runs the xunit tests under Mono; prints "N passed, N failed" last.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Elleza.slnx -c Debug -v:q -nologo -clp:NoSummary
cd tests/Elleza.Tests/bin
log=$(mktemp)
set +e
LD_PRELOAD="$PWD/libSerialModemLines.so" MONO_IOMAP=all mono xunit.console.exe Elleza.Tests.dll -noshadow -parallel none "$@" | tee "$log"
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E 'Total: [0-9]+' "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "Tests: $((total - failed - errors - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
exit $rc
