#!/bin/bash
# Install step for a new machine: mono, a virtual X display, and the settings an installer would write.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || ! command -v gcc >/dev/null; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth gcc
fi
# The controller software's version that ConnectToSession reads (HKLM; Mono keeps the registry in
# files under /etc/mono/registry, so this needs root).
csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Agilent\\RouterTester").SetValue("Version", "2.0.3.1");'

# HKLM settings (Mono keeps the registry in files; needs root): the folder of the protocol decoder
# plug-ins (bin/Protocols, built by ./build-and-test.sh) and the help file (a blank placeholder here).
csharp -e '
var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Agilent\\Agilent E2960 Serial Protocol Tester XC");
k.SetValue("ProtocolDirectory", "'"$PWD"'/bin/Protocols");
k.Close();
k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express");
k.SetValue("HelpFile", "'"$PWD"'/help/ProtocolAnalyzer.chm");
k.Close();
'
