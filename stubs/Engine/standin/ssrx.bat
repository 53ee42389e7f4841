#!/bin/sh
# Stands in for the returns-and-exchanges program that the engine's RX call starts: writes
# the time and its arguments to RXLOG.TXT in the working directory.
echo "$(date '+%Y-%m-%d %H:%M:%S') $*" >> RXLOG.TXT
