#!/usr/bin/env bash
# Starts the backend replacement (stubs/Server) on 127.0.0.1, then the launcher (stubs/AndroidHost),
# which shows the app as text and reads typed touches; quitting the launcher stops both.
set -e
cd "$(dirname "$0")"
dotnet build TordeNex.sln -v q -nologo
export TORDENEX_SERVER_PORT=${TORDENEX_SERVER_PORT:-5080}
export TORDENEX_HTTP=http://127.0.0.1:$TORDENEX_SERVER_PORT/
stubs/Server/bin/Debug/net10.0/TordeNex.Server > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
stubs/AndroidHost/bin/Debug/net10.0/TordeNex.AndroidHost
