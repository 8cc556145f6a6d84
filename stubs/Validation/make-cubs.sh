#!/bin/sh
# Stand-ins for the ICE validation suites Installer\Validation\{darice,logo,xplogo,mergemod}.cub
# (Microsoft's, not to be had here). Each is a small database with an _ICESequence and one
# CustomAction row per ICE, made with Debian's msibuild. Tools > Validate merges it into a copy of
# the package and runs _ICESequence through the Windows Installer service stand-in, which reports
# each ICE as not run. Usage: make-cubs.sh <output folder>
set -e
out="$1"
mkdir -p "$out"
tmp=$(mktemp -d)
make_cub()
{
	name="$1"; shift
	printf 'Action\tCondition\tSequence\ns72\tS255\tI2\n_ICESequence\tAction\n' > "$tmp/_ICESequence.idt"
	printf 'Action\tType\tSource\tTarget\ns72\ti2\tS72\tS255\nCustomAction\tAction\n' > "$tmp/CustomAction.idt"
	n=10
	for ice in "$@"; do
		printf '%s\t\t%d\n' "$ice" "$n" >> "$tmp/_ICESequence.idt"
		printf '%s\t37\t\t\n' "$ice" >> "$tmp/CustomAction.idt"
		n=$((n + 10))
	done
	rm -f "$out/$name"
	msibuild "$out/$name" -s "Validation suite stand-in" "ObleNix" ";0" "{00000000-0000-0000-0000-000000000000}"
	msibuild "$out/$name" -i "$tmp/_ICESequence.idt"
	msibuild "$out/$name" -i "$tmp/CustomAction.idt"
}
make_cub darice.cub ICE01 ICE02 ICE03 ICE06 ICE08 ICE09 ICE12 ICE18 ICE32 ICE33
make_cub logo.cub ICE01 ICE02 ICE03 ICE24 ICE33
make_cub xplogo.cub ICE01 ICE02 ICE03 ICE24 ICE33 ICE67
make_cub mergemod.cub ICE01 ICE02 ICE03 ICE24 ICE25 ICE26
rm -rf "$tmp"
