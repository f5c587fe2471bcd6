#!/bin/sh
# Loads the schema and the fresh-install rows into new databases through the SQL Server stand-in:
# db/schema.sql + db/seed.sql into the main database; into the asset-audit database, the tables and procedures
# of web/Data/SampleData/AuditWizardSample.sql (the file the Assets page imports), without its sample rows.
# Catalog names and port come from the data folder's ConfigXML/config.xml (appdb, appawdbname, appodbc);
# DB_HOST, DB_PORT, DB_USER, DB_PASSWORD (default HelpDesk#1), DB_MAIN, DB_AUDIT and CONFIG_XML override them.
# The stand-in must be running. Usage: db/load.sh [main|audit|all]
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
ROOT=$(dirname "$DIR")
CONFIG_XML=${CONFIG_XML:-$ROOT/web/Data/ConfigXML/config.xml}

cfg() { # value of <$1> in config.xml, or nothing
    if [ -f "$CONFIG_XML" ]; then sed -n "s:.*<$1>\(.*\)</$1>.*:\1:p" "$CONFIG_XML" | head -n 1; fi
}
ODBC=$(cfg appodbc)
DB_HOST=${DB_HOST:-$(echo "${ODBC:-127.0.0.1}" | cut -d, -f1)}
DB_PORT=${DB_PORT:-$(echo "${ODBC:-127.0.0.1,14330}," | cut -d, -f2)}
DB_PORT=${DB_PORT:-14330}
DB_USER=${DB_USER:-sa}
DB_PASSWORD=${DB_PASSWORD:-HelpDesk#1}
MAIN=$(cfg appdb); DB_MAIN=${DB_MAIN:-${MAIN:-helpdesk}}
AUDIT=$(cfg appawdbname); DB_AUDIT=${DB_AUDIT:-${AUDIT:-assetaudit}}

EXE=$DIR/DbLoad/bin/Release/net48/DbLoad.exe
if [ ! -f "$EXE" ] || [ "$DIR/DbLoad/Program.cs" -nt "$EXE" ]; then
    dotnet build "$DIR/DbLoad/DbLoad.csproj" -c Release -nologo -v q
fi

conn() { echo "Data Source=$DB_HOST,$DB_PORT;Initial Catalog=$1;User ID=$DB_USER;Password=$DB_PASSWORD;Pooling=false"; }
run() { # catalog file
    mono "$EXE" "$(conn "$1")" "$2" "DbPort=$DB_PORT" "DbPassword=$DB_PASSWORD" "AssetDbName=$DB_AUDIT"
}

WHAT=${1:-all}
if [ "$WHAT" = all ] || [ "$WHAT" = main ]; then
    run "$DB_MAIN" "$DIR/schema.sql"
    run "$DB_MAIN" "$DIR/seed.sql"
fi
if [ "$WHAT" = all ] || [ "$WHAT" = audit ]; then
    AUDIT_SQL=$(mktemp)
    sed '/^-- ===== Sample rows =====/,$d' "$ROOT/web/Data/SampleData/AuditWizardSample.sql" > "$AUDIT_SQL"
    run "$DB_AUDIT" "$AUDIT_SQL"
    rm -f "$AUDIT_SQL"
fi
