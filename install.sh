#!/usr/bin/env bash
# Installs what the build, the tests and the program need under Mono when it is missing (Debian packages).
need=""
command -v mono >/dev/null && [ -d /usr/lib/mono/4.5 ] || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb"
command -v xauth >/dev/null || need="$need xauth"
if [ -n "$need" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q >/dev/null && apt-get install -y -q $need >/dev/null || { echo "could not install$need"; exit 1; }
fi
