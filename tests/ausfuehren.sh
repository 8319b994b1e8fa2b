#!/usr/bin/env bash
# Installs what is missing (Debian: mono-complete, mariadb-server, python3-pyftpdlib, unixodbc,
# odbc-mariadb, libgdiplus), sets up the ODBC DSN ElvoNex, starts MariaDB, creates the database dbo anew from db/datenbank.sql and
# db/schema.sql, builds everything and runs all tests.
set -euo pipefail
cd "$(dirname "$0")/.."

fehlt=()
command -v mono >/dev/null || fehlt+=(mono-complete)
command -v mariadbd >/dev/null || fehlt+=(mariadb-server)
/usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null || fehlt+=(python3-pyftpdlib)
command -v odbcinst >/dev/null || fehlt+=(unixodbc)
[ -e /usr/lib/x86_64-linux-gnu/odbc/libmaodbc.so ] || fehlt+=(odbc-mariadb)
# System.Drawing under Mono (picture scaling, issue 5)
ls /usr/lib/libgdiplus.so* /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || fehlt+=(libgdiplus)
if [ ${#fehlt[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${fehlt[@]}" >/dev/null
fi

# The DSN the ODBC mode (Anwendungsdaten.DbVerbindung = Odbc) connects through (connection
# string ElvoNexOdbc in the config files).
odbcinst -q -s -n ElvoNex >/dev/null 2>&1 || odbcinst -i -s -l -r >/dev/null <<'DSN'
[ElvoNex]
Driver=MariaDB Unicode
Server=127.0.0.1
Port=3306
Database=dbo
DSN

mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mariadb -e 'DROP DATABASE IF EXISTS dbo'
mariadb < db/datenbank.sql
mariadb dbo < db/schema.sql

dotnet build EDI.slnx -nologo -v q -clp:NoSummary

export MONO_IOMAP=all
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
mono "$runner" tests/Implementationen.Tests/bin/Debug/net48/Implementationen.Tests.dll -xml /tmp/edi-tests.xml
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('/tmp/edi-tests.xml').getroot().find('assembly')
print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors'))} failed, {a.get('skipped')} skipped")
PY
