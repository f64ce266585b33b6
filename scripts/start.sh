#!/usr/bin/env bash
# Starts the stand-ins with fresh sample data, then the example host, which opens the add-in's
# window named by the argument (PostingMaintenance or Preview). Under xvfb-run when there is no
# display.
set -uo pipefail
root="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
. "$root/scripts/stand-ins.sh" "${SMARTPOST_STANDINS:-}"
trap stop_stand_ins EXIT
echo "stand-ins in $SMARTPOST_STANDINS (mail: $SMARTPOST_MAILDIR)"
dotnet build -v q "$root/examples/SmartPostHost" >/dev/null || exit 1
host="$root/examples/SmartPostHost/bin/Debug/net48/SmartPostHost.exe"
if [ -n "${DISPLAY:-}" ]; then mono "$host" "$@"; else xvfb-run -a mono "$host" "$@"; fi
