#!/usr/bin/env bash
# Starts the quiz web API stand-in on 127.0.0.1 and the program, pointed at it; the arguments are
# the program's command line (a game package to open).
set -euo pipefail
cd "$(dirname "$0")/.."
port="${QUIZ_PORT:-5080}"
dotnet build host/Host.csproj -v q >/dev/null
dotnet build stubs/QuizServer/QuizServer.csproj -v q >/dev/null
dotnet stubs/QuizServer/bin/Debug/net10.0/QuizServer.dll --port "$port" --latest-version "${QUIZ_LATEST_VERSION:-1.0.00}" &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
export QUIZ_API_URL="${QUIZ_API_URL:-http://127.0.0.1:$port/}"
export QUIZ_UPDATE_URL="${QUIZ_UPDATE_URL:-http://127.0.0.1:$port/appversion.json}"
dotnet host/bin/Debug/net10.0/Host.dll "$@"
