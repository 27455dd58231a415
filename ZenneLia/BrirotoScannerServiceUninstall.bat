#!/bin/sh
# Uninstalls the scanner service: runs TorlaRia.exe from the folder that holds this script.
cd "$(dirname "$0")" || exit 1
MONO_IOMAP=all exec mono TorlaRia.exe
