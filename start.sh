#!/usr/bin/env bash
# Starts the SQL Server stand-in and the program (on Xvfb when there is no display).
set -u
cd "$(dirname "$0")"
dotnet build stubs/SqlServer -v q -nologo && dotnet build src -v q -nologo || exit 1
datos=$(mktemp --suffix=.sql); cat stubs/SqlServer/data/*.sql > "$datos"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 14330 --user admin --password produccion --data "$datos" & servidor=$!
trap 'kill $servidor ${xvfb:-}' EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :70 -screen 0 1280x1024x24 >/dev/null 2>&1 & xvfb=$!
  export DISPLAY=:70; echo "Display :70"; sleep 1
fi
LANG=es_CL.UTF-8 mono src/bin/Debug/net48/Produccion.exe
