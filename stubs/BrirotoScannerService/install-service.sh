#!/bin/sh
# Stand-in for the scanner service's own package: puts into the install folder given as the first
# argument BrirotoScannerService.jar, built from the stand-in class beside this script, and a Java
# runtime under jre/: a real copy of this machine's java launcher, with lib and conf linked to its
# JDK, so that the running service's executable lies inside the install folder.
set -e
dest=$(cd "$1" && pwd)
here=$(cd "$(dirname "$0")" && pwd)
jdk=$(dirname "$(dirname "$(readlink -f "$(command -v java)")")")
classes=$(mktemp -d)
javac -d "$classes" "$here/BrirotoScannerService.java"
jar cfe "$dest/BrirotoScannerService.jar" BrirotoScannerService -C "$classes" .
rm -rf "$classes"
mkdir -p "$dest/jre/bin"
cp "$jdk/bin/java" "$dest/jre/bin/java"
ln -sfn "$jdk/lib" "$dest/jre/lib"
ln -sfn "$jdk/conf" "$dest/jre/conf"
