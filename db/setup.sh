#!/bin/bash
# Installs PostgreSQL and the mail stand-in (python3-aiosmtpd) from Debian's packages when they are
# missing, starts PostgreSQL, and creates the role, the database and the tables of client.exe.config.
set -e
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null || ! /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql python3-aiosmtpd
fi
for version in $(ls /etc/postgresql); do
	pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start
done
pg() { su postgres -c "psql -qtAX $*"; }
if [ -z "$(pg "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'facturacion'\"")" ]; then
	pg "-c \"CREATE ROLE facturacion LOGIN PASSWORD 'facturacion'\""
fi
if [ -z "$(pg "-c \"SELECT 1 FROM pg_database WHERE datname = 'facturacion'\"")" ]; then
	pg "-c \"CREATE DATABASE facturacion OWNER facturacion\""
fi
PGPASSWORD=facturacion psql -q -h localhost -U facturacion -d facturacion -v ON_ERROR_STOP=1 -f schema.sql
