#!/usr/bin/env bash
# One-time setup of this machine for building, testing and running DBBackup (Debian, as root; safe to run twice):
# Debian's packages, the ja_JP.UTF-8 locale, MariaDB with a database and a user, the stand-in for the MySQL ODBC
# driver (stubs/myodbc.c), and two DSNs: DBBackup through the stand-in, DBBackupMariaDB straight through MariaDB's driver.
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
apt-get update -qq
apt-get install -y -qq mono-complete unixodbc unixodbc-dev odbc-mariadb mariadb-server xvfb xauth locales gcc fonts-ipafont-gothic >/dev/null
sed -i 's/^# *ja_JP.UTF-8 UTF-8/ja_JP.UTF-8 UTF-8/' /etc/locale.gen
grep -q '^ja_JP.UTF-8 UTF-8' /etc/locale.gen || echo 'ja_JP.UTF-8 UTF-8' >> /etc/locale.gen
locale-gen >/dev/null
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql <<'SQL'
CREATE DATABASE IF NOT EXISTS dbbackup;
CREATE USER IF NOT EXISTS 'dbbackup'@'localhost' IDENTIFIED BY 'dbbackup';
GRANT ALL ON dbbackup.* TO 'dbbackup'@'localhost';
SQL
odbc=/usr/lib/$(gcc -print-multiarch)/odbc
gcc -shared -fPIC -o /usr/local/lib/libmyodbc8w.so myodbc.c -I/usr/include -Wl,--no-as-needed -L"$odbc" -lmaodbc -Wl,-rpath,"$odbc" -ldl
odbcinst -i -d -r >/dev/null <<'INI'
[MySQL ODBC 8.0 Unicode Driver]
Description=Stand-in for MySQL Connector/ODBC, handing all work to MariaDB's driver
Driver=/usr/local/lib/libmyodbc8w.so
INI
odbcinst -i -s -l -r >/dev/null <<'INI'
[DBBackup]
Driver=MySQL ODBC 8.0 Unicode Driver
SERVER=localhost
DATABASE=dbbackup

[DBBackupMariaDB]
Driver=MariaDB Unicode
SERVER=localhost
DATABASE=dbbackup
INI
