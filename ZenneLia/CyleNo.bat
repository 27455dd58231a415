#!/bin/sh
# Stops the scanner service: runs CyleNo.exe from the folder that holds this script.
cd "$(dirname "$0")" || exit 1
MONO_IOMAP=all exec mono CyleNo.exe
