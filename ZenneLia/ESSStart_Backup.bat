#!/bin/sh
# Starts the scanner service from the install folder with the folder's own Java runtime.
cd "@@INSTALLDIR@@" || exit 1
exec jre/bin/java -jar BrirotoScannerService.jar
