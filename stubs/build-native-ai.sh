#!/bin/sh
# Builds the native stand-ins of the AI scale SDK (sdm-ai-sdk) and of the pay/encryption SDKs
# (XDDPayControl, Encrypt_EEC, km_enc) with gcc into stubs/bin/ (or the folder given), named
# lib<name>.so: Mono finds that name for [DllImport("<name>")] and [DllImport("<name>.dll")]
# in the folder of the assembly that imports it. Usage: stubs/build-native-ai.sh [output-dir]
set -e
cd "$(dirname "$0")"
out="${1:-bin}"
mkdir -p "$out"
build() { gcc -shared -fPIC -O2 -Wall -Wno-unused-function -o "$out/lib$1.so" "$1/$1.c"; }
build sdm-ai-sdk
build XDDPayControl
build Encrypt_EEC
build km_enc
echo "AI and pay stand-ins built in $(cd "$out" && pwd)"
