#!/usr/bin/env bash
# Builds everything and runs the tests against fresh stand-ins.
set -uo pipefail
root="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
. "$root/scripts/stand-ins.sh"
trap stop_stand_ins EXIT
xvfb-run -a dotnet test "$root/tests/SmartPost.Tests"
