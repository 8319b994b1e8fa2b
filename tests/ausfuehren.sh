#!/usr/bin/env bash
# Installs what is missing (Debian: mono-complete, mariadb-server, python3-pyftpdlib, unixodbc,
# odbc-mariadb, dovecot-pop3d, libgdiplus), sets up the ODBC DSN ElvoNex, starts MariaDB and a POP3
# server (dovecot on 127.0.0.1:1110 and :110, user edi/geheim), creates the database dbo anew from
# db/datenbank.sql and db/schema.sql, builds everything and runs all tests.
set -euo pipefail
cd "$(dirname "$0")/.."

fehlt=()
command -v mono >/dev/null || fehlt+=(mono-complete)
command -v mariadbd >/dev/null || fehlt+=(mariadb-server)
/usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null || fehlt+=(python3-pyftpdlib)
command -v odbcinst >/dev/null || fehlt+=(unixodbc)
ls /usr/lib/*/odbc/libmaodbc.so >/dev/null 2>&1 || fehlt+=(odbc-mariadb)
[ -e /usr/lib/dovecot/pop3 ] || fehlt+=(dovecot-pop3d)
# System.Drawing under Mono (picture scaling)
ls /usr/lib/libgdiplus.so* /usr/lib/*/libgdiplus.so* 2>/dev/null | grep -q . || fehlt+=(libgdiplus)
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

# The POP3 server of the mail rows: dovecot with its own config, a passwd-file user edi/geheim
# and a maildir the tests put their mails into (EDI_POP3_POSTFACH). Mail is accessed as nobody.
# It listens on 1110 and on 110, the port EmailClientBasis dials without Ssl (it reads no port).
pop3=/tmp/edi-pop3-$(pwd | md5sum | cut -c1-8)
[ -s "$pop3/run/master.pid" ] && kill "$(cat "$pop3/run/master.pid")" 2>/dev/null && sleep 1
rm -rf "$pop3"
mkdir -p "$pop3/home/edi/Maildir/"{new,cur,tmp}
chown -R nobody: "$pop3/home" && chmod -R 0777 "$pop3/home"
echo "edi:{PLAIN}geheim:$(id -u nobody):$(id -g nobody)::$pop3/home/edi" > "$pop3/passwd"
cat > "$pop3/dovecot.conf" <<CONF
protocols = pop3
listen = 127.0.0.1
base_dir = $pop3/run
state_dir = $pop3/state
log_path = $pop3/dovecot.log
ssl = no
disable_plaintext_auth = no
mail_location = maildir:~/Maildir
pop3_uidl_format = %08Xu%08Xv
passdb {
  driver = passwd-file
  args = scheme=PLAIN $pop3/passwd
}
userdb {
  driver = passwd-file
  args = $pop3/passwd
}
service pop3-login {
  inet_listener pop3 {
    port = 1110
  }
  inet_listener pop3std {
    port = 110
  }
  inet_listener pop3s {
    port = 0
  }
}
CONF
dovecot -c "$pop3/dovecot.conf"
trap 'kill "$(cat "$pop3/run/master.pid")" 2>/dev/null || true' EXIT
export EDI_POP3_POSTFACH="$pop3/home/edi/Maildir"

mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mariadb -e 'DROP DATABASE IF EXISTS dbo'
mariadb < db/datenbank.sql
mariadb dbo < db/schema.sql
# A second database for the C2 test of ImportiereDirekt (server and database from the host).
mariadb -e "DROP DATABASE IF EXISTS dbo2; CREATE DATABASE dbo2; GRANT ALL PRIVILEGES ON dbo2.* TO 'elvonex'@'127.0.0.1'; GRANT ALL PRIVILEGES ON dbo2.* TO 'elvonex'@'localhost'"

dotnet build EDI.slnx -nologo -v q -clp:NoSummary

export MONO_IOMAP=all
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
mono "$runner" tests/Implementationen.Tests/bin/Debug/net48/Implementationen.Tests.dll -xml /tmp/edi-tests.xml
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('/tmp/edi-tests.xml').getroot().find('assembly')
print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors'))} failed, {a.get('skipped')} skipped")
PY
