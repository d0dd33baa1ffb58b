#!/bin/sh
# Makes the picker's example data in folder $1: FenviNia.mdb (configuration) and Parts.mdb.
set -e
here=$(dirname "$0")
mkdir -p "$1"
rm -f "$1/FenviNia.mdb" "$1/Parts.mdb"
cat "$here/FenviNia.sql" "$here/example.sql" | sqlite3 "$1/FenviNia.mdb"
sqlite3 "$1/Parts.mdb" < "$here/Parts.sql"
sqlite3 "$1/FenviNia.mdb" "UPDATE ResDBPrptys SET DBName = '$(cd "$1" && pwd)/Parts.mdb'"
