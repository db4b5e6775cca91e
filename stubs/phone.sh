#!/bin/sh
# Stand-in for the phone's screen and shell, not the phone: runs the command given on a 240x320
# Xvfb screen, with matchbox-window-manager maximizing windows as the phone's shell does and the
# phone's fonts aliased in fonts.conf beside this file.
export FONTCONFIG_FILE="$(cd "$(dirname "$0")" && pwd)/fonts.conf"
exec xvfb-run -a -s "-screen 0 240x320x24" sh -c 'matchbox-window-manager -use_titlebar no & sleep 1; "$@"' phone "$@"
