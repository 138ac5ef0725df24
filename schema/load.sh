#!/bin/bash
# Load the system schema of system ZZ into the local servers (run as root):
#   PostgreSQL (db letter P) into database $ZZ_PGDB (default postgres), MariaDB (db letter L),
#   and, when odbc-postgresql is registered, the DSN of odbc.ini into /etc/odbc.ini.
# Starts the servers when they are down, then checks a password login over 127.0.0.1.
set -euo pipefail
cd "$(dirname "$0")"
PGDB=${ZZ_PGDB:-postgres}

pgsql() { runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 "$@"; }
if ! pg_isready -q -h 127.0.0.1; then
  read -r ver name _ < <(pg_lsclusters -h | head -n1)
  pg_ctlcluster "$ver" "$name" start
  for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
fi
if [ "$PGDB" != postgres ] && [ -z "$(pgsql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname='$PGDB'")" ]; then
  pgsql -d postgres -c "CREATE DATABASE \"$PGDB\""
fi
pgsql -d "$PGDB" < postgresql.sql

if ! mysqladmin -u root status >/dev/null 2>&1; then
  service mariadb start >/dev/null || service mysql start >/dev/null
fi
mysql -u root < mariadb.sql

if command -v odbcinst >/dev/null && odbcinst -q -d | grep -qx '\[PostgreSQL Unicode\]'; then
  sed "s/^Database=.*/Database=$PGDB/" odbc.ini > /tmp/zz_odbc.ini
  odbcinst -u -s -l -n localhost >/dev/null 2>&1 || true
  odbcinst -i -s -l -f /tmp/zz_odbc.ini
  rm -f /tmp/zz_odbc.ini
fi

# Check: the sys DBO login reads ETC and a catalog view over TCP with its password.
PGPASSWORD=ACAE63B1C7454E74 psql -X -h 127.0.0.1 -U I_ZZ_R_D_ZZZZ -d "$PGDB" -tAc \
  "SELECT COUNT(*) FROM I_ZZ_R_M_ZZZZ.ZZZZZZ_ETC_TABLE T,I_ZZ_R_M_ZZZZ.ZZZZZZ_M_ABCD_COLUMN_VIEW C WHERE T.ZZZZZZ_KEY2='ZZZZZZ_VERSION1' AND C.ZZZZZZ_NAME='ABCD_CUSTOMER_TABLE'" | grep -qx 12
mysql -h 127.0.0.1 -u I_ZZ_R_D_ZZZZ -pACAE63B1C7454E74 mysql -NBe \
  "SELECT COUNT(*) FROM i_zz_r_m_zzzz.ZZZZZZ_ETC_TABLE T,i_zz_r_m_zzzz.ZZZZZZ_M_ABCD_COLUMN_VIEW C WHERE T.ZZZZZZ_KEY2='ZZZZZZ_VERSION1' AND C.ZZZZZZ_NAME='ABCD_CUSTOMER_TABLE'" | grep -qx 12
echo "schema ZZ loaded (PostgreSQL database $PGDB, MariaDB)"
