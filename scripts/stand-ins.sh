#!/usr/bin/env bash
# Starts the SQL Server stand-in (sample GP data in a fresh folder) and a local SMTP server whose
# mail lands in a Maildir, both on loopback, and waits until both listen. Source it:
#   . scripts/stand-ins.sh [FOLDER]     (default: a new temporary folder)
# It exports GP_SESSION_CONFIG and ODBCINI (unless already set: a run beside another takes its
# own ports), MONO_IOMAP, MONO_EVENTLOG_TYPE, SMARTPOST_MAILDIR and SMARTPOST_STANDINS (the
# folder), and stop_stand_ins to end both.
root="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
SMARTPOST_STANDINS="${1:-$(mktemp -d)}"
export GP_SESSION_CONFIG="${GP_SESSION_CONFIG:-$root/stubs/gp-session.config}" SMARTPOST_STANDINS ODBCINI="${ODBCINI:-$root/stubs/odbc.ini}" MONO_IOMAP=all SMARTPOST_MAILDIR="$SMARTPOST_STANDINS/mail"
# The add-in writes its errors to the event log; Mono keeps it as files here.
export MONO_EVENTLOG_TYPE="local:$SMARTPOST_STANDINS/eventlog"
sql_port=$(sed -n 's/^SqlPort=//p' "$GP_SESSION_CONFIG")
smtp_port=$(sed -n 's/^SmtpPort=//p' "$GP_SESSION_CONFIG")
mkdir -p "$SMARTPOST_STANDINS/data" "$SMARTPOST_MAILDIR"/{new,cur,tmp}
dotnet build -v q "$root/stubs/SqlServer" >/dev/null
dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" --data "$SMARTPOST_STANDINS/data" > "$SMARTPOST_STANDINS/sqlserver.log" 2>&1 &
sql_pid=$!
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$smtp_port" -c aiosmtpd.handlers.Mailbox "$SMARTPOST_MAILDIR" > "$SMARTPOST_STANDINS/smtp.log" 2>&1 &
smtp_pid=$!
for port in "$sql_port" "$smtp_port"; do
    for _ in $(seq 1 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
done
stop_stand_ins() { kill "$sql_pid" "$smtp_pid" 2>/dev/null; wait "$sql_pid" "$smtp_pid" 2>/dev/null; }
