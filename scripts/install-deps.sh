#!/usr/bin/env bash
# Installs the Debian packages that the build, the stand-ins and the tests need (run as root).
set -euo pipefail
packages="mono-devel xvfb xauth libgdiplus unixodbc tdsodbc freetds-bin python3-aiosmtpd"
missing=""
for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
# tdsodbc registers the FreeTDS driver itself; make sure it is there.
grep -q '^\[FreeTDS\]' /etc/odbcinst.ini 2>/dev/null || odbcinst -i -d -f /usr/share/tdsodbc/odbcinst.ini
