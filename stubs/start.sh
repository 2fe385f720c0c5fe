#!/usr/bin/env bash
# Starts the replacement of the vendor's web service (stubs/vendor_server.py) on 127.0.0.1 and the service
# under mono-service, with HKLM\SOFTWARE\RDPs `server` pointing at the replacement.
# Registry, event log, tokens, tries and lock file live in $RDPS_HOME (default /tmp/rdps), outside the tracked files.
# VENDOR_PORT (default 18080): the replacement's port; VENDOR_VERSION (default 1.04): the version it publishes;
# INTERVALLE_SECONDS, when given, is written to the registry value `intervalleSeconds` (else the service's default 300).
set -u
cd "$(dirname "$0")/.."
home=${RDPS_HOME:-/tmp/rdps}; vport=${VENDOR_PORT:-18080}
values=$home/registry/LocalMachine/software/rdps/values.xml
mkdir -p "$(dirname "$values")" "$home/eventlog"
[ -f "$values" ] || echo '<values></values>' > "$values"
python3 - "$values" "http://127.0.0.1:$vport/" "${INTERVALLE_SECONDS:-}" <<'PY'
import sys, xml.etree.ElementTree as ET
tree = ET.parse(sys.argv[1])
for name, kind, text in (("server", "string", sys.argv[2]), ("intervalleSeconds", "int", sys.argv[3])):
    for value in tree.getroot().findall(f"value[@name='{name}']"):
        tree.getroot().remove(value)
    if text:
        ET.SubElement(tree.getroot(), "value", name=name, type=kind).text = text
tree.write(sys.argv[1])
PY
python3 stubs/vendor_server.py "$vport" "$home/tokens.txt" --version "${VENDOR_VERSION:-1.04}" --tries "$home/tries.txt" \
    --setup stubs/RDPsServiceSetup/bin/Debug/net48/RDPsServiceSetup.exe &
vendor=$!
trap 'kill $vendor' EXIT
until (echo > "/dev/tcp/127.0.0.1/$vport") 2>/dev/null; do sleep 0.2; done
MONO_REGISTRY_PATH="$home/registry" MONO_EVENTLOG_TYPE="local:$home/eventlog" \
    mono-service --no-daemon -l:"$home/service.lock" src/bin/Debug/net48/RDPsService.exe
