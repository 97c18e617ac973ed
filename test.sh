#!/usr/bin/env bash
# Builds zViewer, its stand-ins and tests, then runs the tests under Mono (in Xvfb when no display is set).
# The last line is "N passed, N failed".
set -u
cd "$(dirname "$0")"
if [ -z "${DISPLAY:-}" ]; then
	exec xvfb-run -a -s "-screen 0 1280x1024x24" bash "$0" "$@"
fi
export MONO_IOMAP=all
build() { dotnet build "$1" -nologo -v q -clp:ErrorsOnly; }
if ! build stubs/WorldServer/WorldServer.csproj || ! build tests/zViewer.Tests/zViewer.Tests.csproj; then
	echo "0 passed, 1 failed"
	exit 1
fi
log=$(mktemp)
bin=tests/zViewer.Tests/bin/Debug/net48
mono $bin/xunit.console.exe $bin/zViewer.Tests.dll -noshadow -noappdomain -parallel none | tee "$log"
rc=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' "$log" | tail -1)
rm -f "$log"
count() { echo "$summary" | grep -oE "$1: [0-9]+" | grep -oE '[0-9]+' || echo 0; }
total=$(count Total); failed=$(( $(count Failed) + $(count Errors) )); skipped=$(count Skipped)
[ "$rc" -ne 0 ] && [ "$failed" -eq 0 ] && failed=1
echo "$(( total - failed - skipped )) passed, $failed failed"
[ "$rc" -eq 0 ]
