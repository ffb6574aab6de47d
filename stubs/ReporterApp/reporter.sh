#!/bin/sh
# Stand-in for the external crash reporter app that CrashReporter starts: it only says that it was
# started.
echo "Crash reporter app started"
