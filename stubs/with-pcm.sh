#!/usr/bin/env bash
# Stand-in for a Windows user of the game: the registry value its installer writes, the profile it
# makes in My Documents at first launch and its official database, then runs "$@" in that setting.
# - keeps dotnet's own folders at the real home, then makes a fresh temporary HOME (My Documents
#   under Mono) holding the profile folder Cyanide/PCM09;
# - writes HKEY_CURRENT_USER\Software\Cyanide\PCM09 InstallDir = stubs/pcm/ in Mono's registry;
# - sets MONO_IOMAP=all so that the program's backslash paths work;
# - generates Database/PCM09.cdb from stubs/PCM09.xml with the built exporter stand-in.
set -eu
stubs=$(cd "$(dirname "$0")" && pwd)
export DOTNET_CLI_HOME="${DOTNET_CLI_HOME:-$HOME}"
export NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
HOME=$(mktemp -d)
export HOME
trap 'rm -rf "$HOME"' EXIT
mkdir -p "$HOME/Cyanide/PCM09"
registry="$HOME/.mono/registry/CurrentUser/software/cyanide/pcm09"
mkdir -p "$registry"
cat > "$registry/values.xml" <<XML
<values>
<value name="InstallDir" type="string">$stubs/pcm/</value>
</values>
XML
export MONO_IOMAP=all
mkdir -p "$stubs/pcm/Database"
mono "$stubs/pcm/Tools/Exporter.exe" -input "$stubs/PCM09.xml" -output "$stubs/pcm/Database/PCM09.cdb" -FromXML
"$@"
