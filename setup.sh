#!/bin/sh
# Prepares a fresh Debian machine for the tests and the example; run as root, safe to run twice.
set -e
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
apt-get update -q
apt-get install -y -q mono-devel libgdiplus postgresql cups printer-driver-cups-pdf fonts-dejavu-core

# PostgreSQL stands in for the original database server: a fresh database with its own role.
pg_ctlcluster 15 main start || pg_ctlcluster 15 main status
runuser -u postgres -- psql -q -c "DROP DATABASE IF EXISTS docgen" -c "DROP ROLE IF EXISTS docgen" \
    -c "CREATE ROLE docgen LOGIN PASSWORD 'docgen'" -c "CREATE DATABASE docgen OWNER docgen"
PGPASSWORD=docgen psql -q -h 127.0.0.1 -U docgen -d docgen -f DOCGEN/src/Database/schema.sql

# cups-pdf stands in for the printer: a queue named PDF, the default printer.
lpstat -r | grep -q "is running" || { /usr/sbin/cupsd -f >/dev/null 2>&1 & }
until lpstat -r | grep -q "is running"; do sleep 1; done
lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
