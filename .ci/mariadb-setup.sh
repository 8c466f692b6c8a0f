#!/bin/sh
# Prepares the local MariaDB for UniC10WcfService's tests (run as root):
# table names case-insensitive (the service writes USER, card, BoomBatch ...), server running,
# user unic10/unic10 (password auth, which MySql.Data needs) and the unic10 schema loaded.
# Safe to run again.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
CNF=/etc/mysql/mariadb.conf.d/60-unic10.cnf

[ -f "$CNF" ] || printf '[mysqld]\nlower_case_table_names = 1\n' > "$CNF"

if mysqladmin ping >/dev/null 2>&1; then
    [ "$(mysql -N -e 'SELECT @@lower_case_table_names')" = 1 ] || service mariadb restart
else
    service mariadb start || { mysqld_safe >/dev/null 2>&1 & }
fi
for i in $(seq 1 30); do
    mysqladmin ping >/dev/null 2>&1 && break
    sleep 1
done

mysql <<SQL
CREATE USER IF NOT EXISTS 'unic10'@'localhost' IDENTIFIED BY 'unic10';
CREATE USER IF NOT EXISTS 'unic10'@'127.0.0.1' IDENTIFIED BY 'unic10';
GRANT ALL PRIVILEGES ON unic10.* TO 'unic10'@'localhost';
GRANT ALL PRIVILEGES ON unic10.* TO 'unic10'@'127.0.0.1';
SQL
mysql < "$ROOT/DRAROTIA.Core/sql/unic10.sql"
