#!/usr/bin/env bash
# Starts the program: the service stub (the back end) on https://localhost:$PORT (default 5443), waits until it
# listens, and runs the Device with the app, trusting the stub's certificate through SSL_CERT_FILE.
# Usage: [PORT=5443] ./run.sh [--data <folder>]   (the Device's data folder; default $GALRITRO_DATA, else ~/Galritro)
set -e
cd "$(dirname "$0")"
PORT=${PORT:-5443}
CERT=${TMPDIR:-/tmp}/galritro-localhost-$PORT.pem
LOG=${TMPDIR:-/tmp}/galritro-service-$PORT.log

for project in stubs/Android/Device stubs/GalritroService; do
	dotnet build "$project" -nologo -v q > "$LOG" 2>&1 || { cat "$LOG"; exit 1; }
done

dotnet run --no-build --project stubs/GalritroService -- --port "$PORT" --certfile "$CERT" > "$LOG" 2>&1 &
SERVICE=$!
trap 'kill $SERVICE 2>/dev/null' EXIT
for i in $(seq 100); do
	(exec 3<>/dev/tcp/localhost/"$PORT") 2>/dev/null && break
	kill -0 $SERVICE 2>/dev/null || { cat "$LOG"; exit 1; }
	sleep 0.2
done
echo "Service stub on https://localhost:$PORT (log $LOG): log in with domain localhost:$PORT"
SSL_CERT_FILE="$CERT" dotnet run --no-build --project stubs/Android/Device -- "$@"
