#!/bin/sh
# Makes a player disk image for the device stand-ins (stubs/IpodServiceLib, stubs/winstub), with
# dosfstools and mtools: FAT32 with iPod_Control/Music/F00 and F01, tracks copied in and then
# deleted, and one kept. The deleted tracks' originals are left in <folder>/tracks to compare.
#   usage: stubs/make-ipod-image.sh <folder>      (writes <folder>/ipod.img)
#   then:  IPOD_IMAGE=<folder>/ipod.img ./start.sh
set -e
out=${1:?usage: $0 folder}
img=$out/ipod.img
export MTOOLS_SKIP_CHECK=1
mkdir -p "$out/tracks"
rm -f "$img"
mkfs.fat -F 32 -C "$img" 40000 >/dev/null 2>&1

octal() { printf "\\$(printf %03o "$1")"; }
be32() { octal $(($1 >> 24 & 255)); octal $(($1 >> 16 & 255)); octal $(($1 >> 8 & 255)); octal $(($1 & 255)); }
# sound data stand-in: distinct bytes all through, so that misplaced sectors show
filler() { seq -w "$1" 9999999 2>/dev/null | tr -d '\n' 2>/dev/null | head -c "$2"; }

# an ID3v2.3 tagged MP3 of a given size: mp3 file title artist album size
mp3() {
    frames=$out/frames
    : > "$frames"
    for frame in "TIT2:$2" "TPE1:$3" "TALB:$4"; do
        text=${frame#*:}
        { printf %s "${frame%%:*}"; be32 $((${#text} + 1)); printf '\000\000\000%s' "$text"; } >> "$frames"
    done
    tag=$(wc -c < "$frames")
    { printf 'ID3\003\000\000'; be32 "$tag"; cat "$frames"; filler 1 $(($5 - 10 - tag)); } > "$1"
    rm "$frames"
}

# an M4A with an ftypM4A header and name, artist and album atoms: m4a file name artist album size
m4a() {
    {
        be32 20; printf 'ftypM4A \000\000\000\000M4A '
        for text in "nam:$2" "ART:$3" "alb:$4"; do
            value=${text#*:}
            be32 $((24 + ${#value})); printf '\251%s' "${text%%:*}"
            be32 $((16 + ${#value})); printf 'data\000\000\000\001\000\000\000\000%s' "$value"
        done
    } > "$1"
    filler 3 $(($5 - $(wc -c < "$1"))) >> "$1"
}

t=$out/tracks
mp3 "$t/TRAK0001.MP3" "Long Road" "Alpha Band" "First Light" 300001
mp3 "$t/TRAK0002.MP3" "Blue Morning" "Beta Singers" "Second Wind" 9999
m4a "$t/TRAK0003.M4A" "Cold River" "Gamma Trio" "Third Stone" 20011
filler 5 3333 > "$t/NOID0004.MP3"
mp3 "$out/KEEP0005.MP3" "Kept Song" "Delta" "Kept Album" 4001

mmd -i "$img" ::/iPod_Control ::/iPod_Control/iTunes ::/iPod_Control/Music ::/iPod_Control/Music/F00
mcopy -i "$img" "$t/TRAK0001.MP3" "$t/TRAK0002.MP3" "$out/KEEP0005.MP3" ::/iPod_Control/Music/F00/
# F01 and its tracks lie past cluster 65535, where a start cluster has a high word
head -c 34000000 /dev/zero > "$out/PADDING.BIN"
mcopy -i "$img" "$out/PADDING.BIN" ::/
mmd -i "$img" ::/iPod_Control/Music/F01
mdel -i "$img" ::/PADDING.BIN
rm "$out/PADDING.BIN"
mcopy -i "$img" "$t/TRAK0003.M4A" "$t/NOID0004.MP3" ::/iPod_Control/Music/F01/
mdel -i "$img" ::/iPod_Control/Music/F00/TRAK0001.MP3 ::/iPod_Control/Music/F00/TRAK0002.MP3 \
    ::/iPod_Control/Music/F01/TRAK0003.M4A ::/iPod_Control/Music/F01/NOID0004.MP3
rm "$out/KEEP0005.MP3"
