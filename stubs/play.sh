#!/usr/bin/env bash
# Starts the stand-in game server and the Player together, with both fixed hosts pointed at the
# server, and stops the server when the Player ends. Commands are read from standard input.
#   stubs/play.sh [--network-off]
# UNITY_DATA_PATH picks the save folder (default: beside the Player).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
for project in Player/Player.csproj GameServer/GameServer.csproj; do
  out=$(dotnet build "$here/$project" -v q -nologo) || { echo "$out" >&2; exit 1; }
done
[ "${1:-}" = "--network-off" ] && export UNITY_NETWORK=off
log=$(mktemp)
dotnet "$here/GameServer/bin/Debug/net10.0/GameServer.dll" 0 >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 100); do grep -q "listening on" "$log" && break; sleep 0.1; done
url=$(grep -o "http://127.0.0.1:[0-9]*" "$log" | head -1)
export UNITY_HOST_MAP="game-server.example=$url;levels.example=$url"
dotnet "$here/Player/bin/Debug/net10.0/Player.dll"
