#!/bin/sh
# Private slapd for the setup action's ConfigurationManagement.ValidateADUser:
#   scripts/ldap.sh start|stop   (ldap://127.0.0.1:${LDAP_PORT:-3890}, files in .run/ldap/<port>)
# Mono's DirectoryEntry binds (simple bind, whatever the AuthenticationTypes) with the user name
# as the bind DN, and ValidateADUser then searches (sAMAccountName=<that name>), so the account
# carries its DN as sAMAccountName. Anonymous binds (an empty password) are refused, as in AD.
#   cn=jdoe,dc=example,dc=test / jdoe-pw    an account with sAMAccountName: true
#   cn=admin,dc=example,dc=test / secret    binds, no such account: false
#   cn=j*,dc=example,dc=test / star-pw      binds, no such account: false (a '*' must not match jdoe)
set -e
port=${LDAP_PORT:-3890}
dir=$(cd "$(dirname "$0")/.." && pwd)/.run/ldap/$port
stop() {  # slapd removes its pid file when it has shut down
  [ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" 2>/dev/null &&
    for i in 1 2 3 4 5 6 7 8 9 10; do [ -f "$dir/slapd.pid" ] && sleep 0.3; done
  rm -rf "$dir"
}
case "$1" in
start)
  stop; mkdir -p "$dir/data" "$dir/slapd.d"
  cat > "$dir/ad.schema" <<EOF
attributetype ( 1.2.840.113556.1.4.221 NAME 'sAMAccountName' SUP name SINGLE-VALUE )
objectclass ( 1.3.6.1.4.1.4203.666.2.1 NAME 'samAccount' AUXILIARY MAY sAMAccountName )
EOF
  cat > "$dir/slapd.conf" <<EOF
include /etc/ldap/schema/core.schema
include $dir/ad.schema
pidfile $dir/slapd.pid
disallow bind_anon
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "dc=example,dc=test"
rootdn "cn=admin,dc=example,dc=test"
rootpw secret
directory $dir/data
EOF
  slapadd -q -f "$dir/slapd.conf" <<EOF
dn: dc=example,dc=test
objectClass: dcObject
objectClass: organization
dc: example
o: example

dn: cn=jdoe,dc=example,dc=test
objectClass: person
objectClass: samAccount
cn: jdoe
sn: Doe
sAMAccountName: cn=jdoe,dc=example,dc=test
userPassword: jdoe-pw

dn: cn=j*,dc=example,dc=test
objectClass: person
cn: j*
sn: Star
userPassword: star-pw
EOF
  slaptest -Q -f "$dir/slapd.conf" -F "$dir/slapd.d"
  slapd -F "$dir/slapd.d" -h "ldap://127.0.0.1:$port/"
  for i in 1 2 3 4 5 6 7 8 9 10; do
    ldapwhoami -x -H "ldap://127.0.0.1:$port" -D cn=admin,dc=example,dc=test -w secret >/dev/null 2>&1 && exit 0
    sleep 0.5
  done
  echo "slapd did not start on port $port" >&2; exit 1 ;;
stop) stop ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
