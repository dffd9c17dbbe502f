#!/bin/bash
# Stand-in Windows host: runs a net48 exe of this project under Mono with the kernel32 and shell32
# stand-ins (stubs/native, built here when absent) and the HKLM keys that every Windows has.
# Usage: stubs/run.sh path/to/Program.exe [arguments]
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
lib="$stubs/native/bin"
for name in kernel32 shell32; do
    if [ ! -f "$lib/lib$name.so" ]; then
        mkdir -p "$lib"
        gcc -shared -fPIC -o "$lib/lib$name.so.$$" "$stubs/native/$name.c"
        mv "$lib/lib$name.so.$$" "$lib/lib$name.so"
    fi
done
machine="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software"
mkdir -p "$machine/microsoft/windows/currentversion/app paths" "$machine/registeredapplications"
export LD_PRELOAD="$lib/libkernel32.so${LD_PRELOAD:+:$LD_PRELOAD}"
export LD_LIBRARY_PATH="$lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
exec mono "$@"
