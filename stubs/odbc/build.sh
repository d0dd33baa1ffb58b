#!/bin/sh
# Builds the Access ODBC driver stand-in and writes the odbcinst.ini that ODBCSYSINI points at
# (this folder): the Access driver name on the shim, and the MariaDB driver for the Oracle stand-in.
set -e
cd "$(dirname "$0")"
lib=$(ls /usr/lib/*/odbc/libsqlite3odbc.so | head -1)
gcc -shared -fPIC -o libaccessshim.so access_shim.c -Wl,--no-as-needed "$lib" -Wl,-rpath,"$(dirname "$lib")" -ldl
cat > odbcinst.ini <<INI
[Microsoft Access Driver (*.mdb, *.accdb)]
Driver=$(pwd)/libaccessshim.so

[MariaDB Unicode]
Driver=libmaodbc.so
INI
