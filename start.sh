#!/usr/bin/env bash
# Starts zViewer: Xvfb when no display is set, the world server stand-in, then the viewer.
# Usage: bash start.sh [scene.xz]
set -u
scene=()
[ $# -gt 0 ] && scene=("$(realpath "$1")")
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build src/zViewer.csproj -nologo -v q -clp:ErrorsOnly || exit 1
dotnet build stubs/WorldServer/WorldServer.csproj -nologo -v q -clp:ErrorsOnly || exit 1
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :99 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
	export DISPLAY=:99
	sleep 2
fi
mono stubs/WorldServer/bin/Debug/net48/WorldServer.exe 8765 "$PWD/stubs/WorldServer/media" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
repo=$PWD
cd src/bin/Debug/net48 && mkdir -p TCache/0 || exit 1
# "My world" shows a box per folder of drive C:, which under Mono is the folder C: here: the folders of stubs/.
[ -e C: ] || ln -s "$repo/stubs" C:
mono zViewer.exe "${scene[@]}"
