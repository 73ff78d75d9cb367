#!/usr/bin/env bash
# Starts ZalreTia on Linux with its stand-ins (see the README): builds the program, the shop
# server stand-in and the C stand-ins; makes the card reader's serial line with socat (the
# program's end /dev/ttyUSB90, the reader's end /tmp/rf-device: needs root); points the
# registry at them; starts ZalreTia.exe, under Xvfb when no DISPLAY is set; and keeps the shop
# server stand-in's console in front: type a JSON line there to send it to the PC.
# Usage: stubs/run.sh [PORT]     (PORT of ws://127.0.0.1:PORT/, 8765 by default)
set -e
cd "$(dirname "$0")/.."
port=${1:-8765}
device=/dev/ttyUSB90
reader=/tmp/rf-device

make -C stubs -s
dotnet build src/ZalreTia.csproj -v q -nologo
dotnet build stubs/ShopServer/ShopServer.csproj -v q -nologo

pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
socat pty,raw,echo=0,link=$device pty,raw,echo=0,link=$reader &
pids+=($!)

csharp -e "var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"Software\\ZalreTia\");
key.SetValue(\"ServerURL\", \"ws://127.0.0.1:$port/\"); key.SetValue(\"RF-COMPort\", \"$device\"); key.Close();"

if [ -z "$DISPLAY" ]; then
    Xvfb :90 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    pids+=($!)
    export DISPLAY=:90
    echo "The screen is Xvfb's DISPLAY=:90 (a screenshot: import -display :90 -window root shot.png)."
fi

# The program starts once the server listens; its calls to the Windows API go to stubs/bin.
(sleep 3; LD_LIBRARY_PATH=$PWD/stubs/bin LD_PRELOAD=$PWD/stubs/bin/libptyshim.so exec mono src/bin/Debug/net48/ZalreTia.exe) &
pids+=($!)
echo "Tap a card: stubs/tap.sh 0012345678"
mono stubs/ShopServer/bin/Debug/net48/ShopServer.exe "$port"
