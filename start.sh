#!/usr/bin/env bash
# The start command: builds the example and the stand-in server, starts the server on a free port of
# 127.0.0.1, runs the example (scene 0 to the title screen) against it, stops the server and exits
# with the example's code.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/PoroServer/PoroServer.csproj -nologo -v q -clp:ErrorsOnly
dotnet build example/Example.csproj -nologo -v q -clp:ErrorsOnly

listening=$(mktemp)
dotnet stubs/PoroServer/bin/Debug/net10.0/PoroServer.dll 0 > "$listening" &
server=$!
trap 'kill "$server"; rm -f "$listening"' EXIT
for _ in $(seq 100); do
    grep -q "listening" "$listening" && break
    sleep 0.1
done
port=$(sed -n 's#.*http://127\.0\.0\.1:\([0-9]*\)/.*#\1#p' "$listening")
[ -n "$port" ] || { echo "the stand-in server did not start" >&2; exit 1; }

set +e
dotnet example/bin/Debug/net10.0/Example.dll "$port"
code=$?
exit "$code"
