#!/bin/bash
# Installs the Debian packages that the build, the site and the tests need (run as root).
set -e
packages="mono-complete libgdiplus mono-fastcgi-server4 nginx-light slapd ldap-utils"
command -v npm >/dev/null || packages="$packages npm"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
