#!/usr/bin/env bash
# Builds the program, the SQL Server stand-in and the tests, and runs the tests under Mono
# (on a virtual display when there is none). Closes with "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build stubs/SqlServer -v q -nologo >/tmp/produccion-build.log 2>&1 \
  && dotnet build stubs/Sii -v q -nologo >>/tmp/produccion-build.log 2>&1 \
  && dotnet build tests/Produccion.Tests -v q -nologo >>/tmp/produccion-build.log 2>&1 \
  || { grep -E "error" /tmp/produccion-build.log | sort -u; echo "0 passed, 1 failed"; exit 1; }
if [ -z "${DISPLAY:-}" ]; then
  n=90; while [ -e /tmp/.X11-unix/X$n ]; do n=$((n+1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & xvfb=$!
  trap 'kill $xvfb' EXIT
  export DISPLAY=:$n; sleep 1
fi
export LANG=es_CL.UTF-8
paquetes=$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')
mono "$paquetes/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Produccion.Tests/bin/Debug/net48/Produccion.Tests.dll -noappdomain | tee /tmp/produccion-tests.log
rc=${PIPESTATUS[0]}
total=$(grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" /tmp/produccion-tests.log | tail -1)
set -- $(echo "$total" | grep -oE "[0-9]+")
echo "$(( ${1:-0} - ${2:-0} - ${3:-0} - ${4:-0} )) passed, $(( ${2:-1} + ${3:-0} )) failed"
exit $rc
