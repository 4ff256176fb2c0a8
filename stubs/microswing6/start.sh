#!/usr/bin/env bash
# Stand-in for MicroSwing 6, the recording software that installs the Firebird server and owns
# the database melroDor reads. It can't be had here: this script installs and starts Debian's
# Firebird 3 server with Firebird's default login SYSDBA/masterkey on localhost:3050 and prepares
# the MicroSwing DB folder. Tests create their own database there from schema.sql.
# Prints the pid of the server guard it started to the file named by $1 (when given); running it
# again with the server answering starts nothing.
set -eu

if ! command -v gsec >/dev/null || [ ! -x /usr/sbin/fbguard ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y firebird3.0-server
fi

# Under Mono, CommonApplicationData is /usr/share: DBReader's and FileHandler's folder.
db_dir=/usr/share/Haynl/MicroSwing/DB
mkdir -p "$db_dir"
chown firebird:firebird "$db_dir"

answers() { (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; }

if ! answers; then
    mkdir -p /run/firebird3.0
    chown firebird:firebird /run/firebird3.0
    pidfile=/run/firebird3.0/fbguard.pid
    rm -f "$pidfile"
    su -s /bin/sh firebird -c "/usr/sbin/fbguard -daemon -forever -pidfile $pidfile"
    for _ in $(seq 50); do answers && break; sleep 0.2; done
    answers || { echo "Firebird server did not start" >&2; exit 1; }
    if [ $# -gt 0 ]; then cat "$pidfile" > "$1"; fi
fi

# Firebird's default login, which DBReader uses; the install set a random SYSDBA password.
if ! gsec -user SYSDBA -password masterkey -display SYSDBA >/dev/null 2>&1; then
    . /etc/firebird/3.0/SYSDBA.password
    gsec -user SYSDBA -password "$ISC_PASSWORD" -mo SYSDBA -pw masterkey
fi
echo "Firebird server on localhost:3050, database folder $db_dir"
