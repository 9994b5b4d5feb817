#!/bin/bash
# Builds c7 and starts it under Mono on the X display in $DISPLAY.
# ComSpec points at stubs/cmd (Windows' command interpreter); the Run key, which Windows
# always has, is made in Mono's registry when missing.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src/c7.csproj" -c Release -nologo -v q >&2
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
export MONO_IOMAP=all ComSpec="$here/stubs/cmd"
exec mono "$here/src/bin/Release/net48/c7.exe" "$@"
