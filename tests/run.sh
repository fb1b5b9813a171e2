#!/usr/bin/env bash
# Builds the whole solution and the stand-ins of stubs/, starts the activation server stand-in,
# and runs every test under Mono (see README).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Einvoice.sln -c Release
gcc -shared -fPIC -o stubs/mapi32/libmapi32.so stubs/mapi32/mapi32.c
export LD_LIBRARY_PATH="$PWD/stubs/mapi32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

mono stubs/ActivationServer/bin/Release/net48/ActivationServer.exe http://localhost:8731/Activation.asmx &
server=$!
results=$(mktemp)
trap 'kill $server 2>/dev/null || true; rm -f "$results"' EXIT
for _ in $(seq 50); do
  (exec 3<>/dev/tcp/localhost/8731) 2>/dev/null && break
  sleep 0.2
done

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
status=0
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Einvoice.Tests/bin/Release/net48/Einvoice.Tests.dll -noappdomain -xml "$results" || status=$?
python3 - "$results" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
