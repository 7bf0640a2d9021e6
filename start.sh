#!/usr/bin/env bash
# Builds SFTPUploader and runs it under Mono, beside the DICOM node it forwards to and the FTPS
# server it uploads to. Run folders are made under run/; the first start writes the user settings
# that point the program at them and at this machine.
set -e
cd "$(dirname "$0")"
dotnet build src/SFTPUploader.csproj -nologo -v q
out="$PWD/src/bin/Debug/net48"
run="$PWD/run"
mkdir -p "$run/incoming" "$run/sendout" "$run/node" "$run/ftp"
hash=$(printf 'file://%s' "$out/SFTPUploader.exe" | sha1sum | cut -d' ' -f1)
config="${XDG_DATA_HOME:-$HOME/.local/share}/SFTPUploader/SFTPUploader.exe_Url_$hash/user.config"
if [ ! -f "$config" ]; then
  mkdir -p "$(dirname "$config")"
  cat > "$config" <<XML
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <configSections>
    <sectionGroup name="userSettings" type="System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089">
      <section name="SFTPUploader.Properties.Settings" type="System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" allowExeDefinition="MachineToLocalUser" requirePermission="false" />
    </sectionGroup>
  </configSections>
  <userSettings>
    <SFTPUploader.Properties.Settings>
      <setting name="LocalDir" serializeAs="String"><value>$run/incoming</value></setting>
      <setting name="CopyImageTo" serializeAs="String"><value>$run/sendout</value></setting>
      <setting name="SFTPServer" serializeAs="String"><value>localhost</value></setting>
    </SFTPUploader.Properties.Settings>
  </userSettings>
</configuration>
XML
fi
# The node of the default SendImagesToNodes (127.0.0.1|122|Viewer641|_1_). Not storescp: the
# program takes any storescp for its own archive listener.
dcmrecv 122 -aet Viewer641 -od "$run/node" -xf /etc/dcmtk/storescp.cfg Default &
node=$!
/usr/bin/python3 stubs/ftps_server.py "$run/ftp" 2>"$run/ftps_server.log" &
ftps=$!
trap 'kill $node $ftps' EXIT
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
  xvfb-run -a mono "$out/SFTPUploader.exe"
else
  mono "$out/SFTPUploader.exe"
fi
