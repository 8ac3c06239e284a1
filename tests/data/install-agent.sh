#!/bin/sh
# Test installer for the Linux/Mac jobs: records its path, its mode, who ran it and the arguments it got.
{ echo "$0"; stat -c %a "$0"; id -un; for arg in "$@"; do echo "$arg"; done; } > /tmp/remote-agent-installer-test.txt
