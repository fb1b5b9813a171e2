#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono (see README).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Einvoice.sln -c Release
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
results=$(mktemp)
status=0
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Einvoice.Tests/bin/Release/net48/Einvoice.Tests.dll -noappdomain -xml "$results" || status=$?
python3 - "$results" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
