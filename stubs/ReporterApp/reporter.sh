#!/bin/sh
# Stand-in for the external crash reporter app that CrashReporter starts: it only says that it was
# started and which report it would send.
echo "Crash reporter app started${1:+ with $*}"
