#!/usr/bin/env python3
# Stand-in for the outside danmaku converter that the program keeps in OrderExe: a small working
# converter written from its caller (Helper.GetAss). It reads every <d p="time,mode,size,colour,...">
# comment of the XML file named by its argument and writes an ASS subtitle file beside it, with
# one Dialogue line a comment, shown in its colour for a few seconds from its time.
import os
import sys
import xml.etree.ElementTree as ET

SHOW_SECONDS = 5

HEADER = """[Script Info]
ScriptType: v4.00+
PlayResX: 1280
PlayResY: 720

[V4+ Styles]
Format: Name, Fontname, Fontsize, PrimaryColour, SecondaryColour, OutlineColour, BackColour, Bold, Italic, Underline, StrikeOut, ScaleX, ScaleY, Spacing, Angle, BorderStyle, Outline, Shadow, Alignment, MarginL, MarginR, MarginV, Encoding
Style: Default,Microsoft YaHei,36,&H00FFFFFF,&H00FFFFFF,&H00000000,&H00000000,0,0,0,0,100,100,0,0,1,1,0,8,20,20,20,1

[Events]
Format: Layer, Start, End, Style, Name, MarginL, MarginR, MarginV, Effect, Text
"""


def ass_time(seconds):
    centis = int(round(seconds * 100))
    return "%d:%02d:%02d.%02d" % (centis // 360000, centis // 6000 % 60, centis // 100 % 60, centis % 100)


def ass_colour(rgb):
    return "&H%02X%02X%02X&" % (rgb & 0xFF, rgb >> 8 & 0xFF, rgb >> 16 & 0xFF)


def main():
    xml_path = sys.argv[1].replace("\\", "/")
    comments = []
    for d in ET.parse(xml_path).getroot().iter("d"):
        p = d.get("p", "").split(",")
        start = float(p[0])
        colour = int(p[3]) if len(p) > 3 else 0xFFFFFF
        text = (d.text or "").replace("\n", "\\N")
        comments.append((start, colour, text))
    comments.sort(key=lambda c: c[0])
    with open(os.path.splitext(xml_path)[0] + ".ass", "w", encoding="utf-8-sig") as ass:
        ass.write(HEADER)
        for start, colour, text in comments:
            ass.write("Dialogue: 0,%s,%s,Default,,0,0,0,,{\\c%s}%s\n"
                      % (ass_time(start), ass_time(start + SHOW_SECONDS), ass_colour(colour), text))


if __name__ == "__main__":
    main()
