#!/usr/bin/env bash
# Stand-in for a card held to the RF card reader: writes the reader's frame for the card ID
# (STX, the 10 characters of the ID, CR LF, ETX) to the reader's end of the line that
# stubs/run.sh made.
# Usage: stubs/tap.sh CARDID     (10 ASCII characters, e.g. 0012345678)
set -e
if [ "${#1}" -ne 10 ]; then
    echo "usage: $0 CARDID (10 characters)" >&2
    exit 2
fi
printf '\002%s\r\n\003' "$1" > /tmp/rf-device
