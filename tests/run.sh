#!/usr/bin/env bash
# Builds and runs all tests (as root): installs what is missing, prepares this machine as the
# Linux/Mac test host (a sudo user and sshd on 127.0.0.1:22), then runs dotnet test under Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."

# The SSH test host; the tests read these.
export SSH_TEST_HOST=127.0.0.1 SSH_TEST_USER=agenttest SSH_TEST_PASSWORD=agent-test-pw

missing=()
for package in mono-complete xvfb xauth openssh-server sudo; do
    dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
fi

id "$SSH_TEST_USER" >/dev/null 2>&1 || useradd -m -s /bin/bash -G sudo "$SSH_TEST_USER"
echo "$SSH_TEST_USER:$SSH_TEST_PASSWORD" | chpasswd
install -d -o "$SSH_TEST_USER" -g "$SSH_TEST_USER" "/Users/$SSH_TEST_USER"
mkdir -p /run/sshd
if ! (exec 3<>"/dev/tcp/$SSH_TEST_HOST/22") 2>/dev/null; then
    /usr/sbin/sshd -o ListenAddress="$SSH_TEST_HOST" -o Port=22 -o PasswordAuthentication=yes
fi

xvfb-run -a dotnet test tests
