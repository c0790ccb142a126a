#!/usr/bin/env bash
# Starts the stand-ins (SQL Server; SII with its mail listener) and the program (on Xvfb when there is no display).
set -u
cd "$(dirname "$0")"
dotnet build stubs/SqlServer -v q -nologo && dotnet build stubs/Sii -v q -nologo && dotnet build src -v q -nologo || exit 1
sii=$(mktemp -d); bash stubs/Sii/crear_certificados.sh "$sii/certificados" >/dev/null || exit 1
datos="$sii/datos.sql"; cat stubs/SqlServer/data/*.sql "$sii/certificados/datos_dte.sql" > "$datos"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 14330 --user admin --password produccion --data "$datos" & servidor=$!
dotnet stubs/Sii/bin/Debug/net10.0/Sii.dll --port 14350 --smtp 14325 --dir "$sii" & servidor_sii=$!
echo "SII stand-in: received documents in $sii/recibidos, mail in $sii/correo"
trap 'kill $servidor $servidor_sii ${xvfb:-}' EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :70 -screen 0 1280x1024x24 >/dev/null 2>&1 & xvfb=$!
  export DISPLAY=:70; echo "Display :70"; sleep 1
fi
LANG=es_CL.UTF-8 mono src/bin/Debug/net48/Produccion.exe
