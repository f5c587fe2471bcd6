#!/bin/bash
# Local directory server standing in for Active Directory, for the directory imports of analysts and end
# users (UtlImpUserADList, UtlImpEUserADList, UtlImpADUser, UtlImpADFilter) and the service's directory step:
# Debian's slapd on 127.0.0.1 port 389 only, read by anyone (the pages bind anonymously when no user is set),
# written by cn=admin,dc=helpdesk,dc=local / admin. A tiny schema adds what the code asks of a directory
# entry: the classes "user" and "group" (DirectoryEntry.SchemaClassName is the structural class) and the
# attributes sAMAccountName, userPrincipalName and department. The directory:
#   dc=helpdesk,dc=local
#     ou=Staff           users jsmith (John Smith), mbrown (Mary Brown)
#     ou=Customers       users alee (Anna Lee), kwong (Kim Wong)
#     cn=Service Desk    group of jsmith and mbrown
# Each user has sAMAccountName, userPrincipalName, givenName, sn, cn, mail, telephoneNumber, department, title.
# The pages take it as LDAP://127.0.0.1/dc=helpdesk,dc=local (or a base DN of dc=helpdesk,dc=local).
# Run as root; safe to run again (it rewrites the config, reloads the same directory and restarts slapd).
# Usage: bash stubs/ldap-setup.sh
set -e
CONF=/etc/ldap/helpdesk
DATA=/var/lib/ldap-helpdesk
PIDFILE=/run/slapd-helpdesk/slapd.pid
BASE="dc=helpdesk,dc=local"

if ! [ -x /usr/sbin/slapd ] || ! command -v ldapsearch >/dev/null; then
    # No default database from the package: this script sets up its own.
    echo "slapd slapd/no_configuration boolean true" | debconf-set-selections
    apt-get update -q >/dev/null
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q slapd ldap-utils >/dev/null
fi

mkdir -p "$CONF" "$(dirname $PIDFILE)"
cat > "$CONF/ad.schema" <<'EOF'
attributetype ( 1.2.840.113556.1.4.221 NAME 'sAMAccountName'
    EQUALITY caseIgnoreMatch SUBSTR caseIgnoreSubstringsMatch
    SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )
attributetype ( 1.2.840.113556.1.4.656 NAME 'userPrincipalName'
    EQUALITY caseIgnoreMatch SUBSTR caseIgnoreSubstringsMatch
    SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )
attributetype ( 1.2.840.113556.1.2.141 NAME 'department'
    EQUALITY caseIgnoreMatch SUBSTR caseIgnoreSubstringsMatch
    SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )
objectclass ( 1.2.840.113556.1.5.9 NAME 'user' SUP inetOrgPerson STRUCTURAL
    MAY ( sAMAccountName $ userPrincipalName $ department ) )
objectclass ( 1.2.840.113556.1.5.8 NAME 'group' SUP top STRUCTURAL
    MUST cn MAY ( member $ sAMAccountName $ description ) )
EOF
cat > "$CONF/slapd.conf" <<EOF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $CONF/ad.schema
pidfile $PIDFILE
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "$BASE"
rootdn "cn=admin,$BASE"
rootpw admin
directory $DATA
access to attrs=userPassword by self write by anonymous auth by * none
access to * by * read
EOF

# The directory's entries.
user() {  # ou login given surname phone department title
    cat <<EOF
dn: cn=$3 $4,ou=$1,$BASE
objectClass: user
cn: $3 $4
sAMAccountName: $2
userPrincipalName: $2@helpdesk.local
givenName: $3
sn: $4
mail: $2@helpdesk.local
telephoneNumber: $5
department: $6
title: $7

EOF
}
{
    printf 'dn: %s\nobjectClass: dcObject\nobjectClass: organization\ndc: helpdesk\no: Help Desk\n\n' "$BASE"
    for ou in Staff Customers; do printf 'dn: ou=%s,%s\nobjectClass: organizationalUnit\nou: %s\n\n' $ou "$BASE" $ou; done
    user Staff jsmith John Smith "555-0101" IT "Analyst"
    user Staff mbrown Mary Brown "555-0102" IT "Team Lead"
    user Customers alee Anna Lee "555-0201" Sales "Account Manager"
    user Customers kwong Kim Wong "555-0202" Finance "Accountant"
    printf 'dn: cn=Service Desk,%s\nobjectClass: group\ncn: Service Desk\nsAMAccountName: servicedesk\n' "$BASE"
    printf 'member: cn=John Smith,ou=Staff,%s\nmember: cn=Mary Brown,ou=Staff,%s\n' "$BASE" "$BASE"
} > "$CONF/directory.ldif"

# Stop the running instance, load the directory afresh and start slapd on 127.0.0.1 only.
PID=$(cat "$PIDFILE" 2>/dev/null || true)
if [ -n "$PID" ] && kill "$PID" 2>/dev/null; then
    for _ in $(seq 1 50); do kill -0 "$PID" 2>/dev/null || break; sleep 0.2; done
fi
rm -rf "$DATA" && mkdir -p "$DATA"
slapadd -q -f "$CONF/slapd.conf" -l "$CONF/directory.ldif"
chown -R openldap:openldap "$DATA" "$(dirname $PIDFILE)"
slapd -f "$CONF/slapd.conf" -h "ldap://127.0.0.1:389/" -u openldap -g openldap

i=0
until ldapsearch -x -H ldap://127.0.0.1:389/ -b "$BASE" -s base >/dev/null 2>&1 || [ $i -ge 50 ]; do sleep 0.2; i=$((i+1)); done
echo "directory server up on 127.0.0.1:389: $BASE (LDAP://127.0.0.1/$BASE), admin cn=admin,$BASE / admin"
