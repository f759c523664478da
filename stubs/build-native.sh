#!/bin/sh
# Builds the native device stand-ins under stubs/ (C, gcc) into stubs/bin/, named as Mono
# looks them up for each [DllImport] (the Windows file name, found first in the assembly's
# folder). tests/K.Tests builds them into its output (stubs/native-stubs.targets). bpaas_api is named by a
# <dllmap> in K.NfcService.dll.config. Usage: stubs/build-native.sh [output-dir]
set -e
cd "$(dirname "$0")"
out="${1:-bin}"
mkdir -p "$out"
build() { gcc -shared -fPIC -O2 -Wall -o "$out/$1" "$2"; }
build WintecScale.dll WintecScale/WintecScale.c
build WintecAnyPos_363.dll WintecAnyPos_363/WintecAnyPos_363.c
build WintecAnyPos_373.dll WintecAnyPos_373/WintecAnyPos_373.c
build WintecAnyPos_T_L_L_15.dll WintecAnyPos_T_L_L_15/WintecAnyPos_T_L_L_15.c
build mwsrdu100_km.dll mwsrdu100_km/mwsrdu100_km.c
build Mwrf32_U100.dll mwsrdu100_km/Mwrf32_U100.c
build winspool.drv winspool/winspool.c
build bpaas_api.dll bpaas_api/bpaas_api.c
echo "native stand-ins built in $(cd "$out" && pwd)"
