#!/usr/bin/env bash
# Builds zViewer, its stand-ins and tests, then runs the tests under Mono (in Xvfb when no display is set).
# The last line is "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
build() { dotnet build "$1" -nologo -v q -clp:ErrorsOnly; }
if ! build stubs/WorldServer/WorldServer.csproj || ! build tests/zViewer.Tests/zViewer.Tests.csproj; then
	echo "0 passed, 1 failed"
	exit 1
fi
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :97 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
	xvfb=$!
	export DISPLAY=:97
	sleep 2
fi
bin=tests/zViewer.Tests/bin/Debug/net48
mono $bin/xunit.console.exe $bin/zViewer.Tests.dll -noshadow -noappdomain -parallel none | tee /tmp/zviewer-tests.log
rc=${PIPESTATUS[0]}
[ -n "${xvfb:-}" ] && kill "$xvfb"
total=$(grep -oE 'Total: [0-9]+' /tmp/zviewer-tests.log | tail -1 | grep -oE '[0-9]+')
failed=$(grep -oE 'Failed: [0-9]+' /tmp/zviewer-tests.log | tail -1 | grep -oE '[0-9]+')
errors=$(grep -oE 'Errors: [0-9]+' /tmp/zviewer-tests.log | tail -1 | grep -oE '[0-9]+')
total=${total:-0}; failed=$(( ${failed:-0} + ${errors:-0} ))
[ "$rc" -ne 0 ] && [ "$failed" -eq 0 ] && failed=1
echo "$(( total - ${failed} )) passed, $failed failed"
[ "$rc" -eq 0 ]
