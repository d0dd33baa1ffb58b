#!/bin/sh
# Lays out the BribeTec plug-in's install folder $1 from the build output and these example files:
# $1/2010 (BribeTec.dll and its libraries, THCADOraQualityConfig.ini), $1/MCADSetting, $1/Table.
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1/2010" "$1/MCADSetting" "$1/Table"
root=$(cd "$1" && pwd)
cp "$here"/../bin/Debug/net48/*.dll "$root/2010/"
sed "s#ROOT#$root#g" "$here/THCADOraQualityConfig.ini" > "$root/2010/THCADOraQualityConfig.ini"
sed "s#ROOT#$root#g" "$here/oracle.ini" > "$root/Table/oracle.ini"
cp "$here/PCCAD_UpdateCell_HG.xml" "$root/MCADSetting/"
rm -f "$root/Table/Temp.mdb" "$root/Table/Quality.mdb"
sqlite3 "$root/Table/Temp.mdb" < "$here/Temp.sql"
sqlite3 "$root/Table/Quality.mdb" < "$here/Quality.sql"
