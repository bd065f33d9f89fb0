#!/usr/bin/env bash
# Starts the backend and card-gateway stand-in (stubs/Backend) on 127.0.0.1, points the app at it, and runs the app
# in the phone platform stand-in (stubs/Host), which reads commands from standard input. The backend's own lines
# (such as the e-mail with a new password) go to standard error. It stops when the app ends.
set -euo pipefail
cd "$(dirname "$0")"
for project in stubs/Host/Host.csproj stubs/Backend/Backend.csproj; do
  out=$(dotnet build "$project" -v q -nologo 2>&1) || { echo "$out" >&2; exit 1; }
done
port=${BELLATO_PORT:-$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')}
dotnet stubs/Backend/bin/Debug/net10.0/Backend.dll --urls "http://127.0.0.1:$port" >&2 &
backend=$!
trap 'kill $backend 2>/dev/null' EXIT
until (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
export BELLATO_API_URL="http://127.0.0.1:$port/server/API/"
export BELLATO_PAY_URL="http://127.0.0.1:$port/v2/"
export BELLATO_GALLERY="${BELLATO_GALLERY:-$PWD/stubs/gallery}"
dotnet stubs/Host/bin/Debug/net10.0/Host.dll
