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
