#!/usr/bin/env bash
# Starts the app in the phone platform stand-in (stubs/Host); commands are read from standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Host/Host.csproj -v q -nologo -clp:ErrorsOnly >&2
exec dotnet stubs/Host/bin/Debug/net10.0/Host.dll
