#!/bin/sh
# Test installer for the Linux/Mac jobs that fails, as an installer does when it cannot install.
exit 1
