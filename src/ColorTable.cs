/*
 * Holds an ordered list of color schemes and converts it to and from a compact binary form. The
 * form is a four-byte count followed by ten bytes per entry: red, green and blue of three colors,
 * then an enabled flag. Two entries therefore take 4 + 2 × 10 = 24 bytes. Alpha is not stored, and
 * reading always sets it to 255. When writing, the third color slot comes from GetAccentColor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

internal sealed class ColorTable {
    private List<ColorSchemeData> parameters;

    /// <summary>
    /// Fills a new list, sized to the original's count, with the original's entries in the same
    /// order.
    /// </summary>
    public ColorTable(ColorTable original) {
        parameters = new List<ColorSchemeData>(original.GetCount());
        for (var parameter = 0; parameter < original.GetCount(); ++parameter)
            parameters.Add(original[parameter]);
    }

    public ColorTable(byte[] bytes) {
        using (var stream = new MemoryStream(bytes)) {
            using (var reader = new BinaryReader(stream)) {
                // If the stream is shorter than the count promises, BinaryReader throws
                // EndOfStreamException partway through.
                int paramCount = reader.ReadInt32();
                parameters = new List<ColorSchemeData>(paramCount);
                for (int i = 0; i < paramCount; i++) {
                    byte primaryColorRed = reader.ReadByte();
                    byte primaryColorGreen = reader.ReadByte();
                    byte primaryColorBlue = reader.ReadByte();
                    byte secondaryColorRed = reader.ReadByte();
                    byte secondaryColorGreen = reader.ReadByte();
                    byte secondaryColorBlue = reader.ReadByte();
                    byte tertiaryColorRed = reader.ReadByte();
                    byte tertiaryColorGreen = reader.ReadByte();
                    byte tertiaryColorBlue = reader.ReadByte();
                    bool isEnabled = reader.ReadBoolean();
                    // Each scheme's id is its position in the stream, cast to a byte.
                    parameters.Add(new ColorSchemeData((byte)i, new Color32(primaryColorRed, primaryColorGreen, primaryColorBlue, 255), new Color32(secondaryColorRed, secondaryColorGreen, secondaryColorBlue, 255), new Color32(tertiaryColorRed, tertiaryColorGreen, tertiaryColorBlue, 255), isEnabled));
                }
            }
        }
    }

    public ColorSchemeData this[int index] {
        get { return parameters[index]; }
    }

    public int GetCount() {
        return parameters.Count;
    }

    public byte[] ToBytes() {
        byte[] bytes;
        using (var stream = new MemoryStream()) {
            using (var writer = new BinaryWriter(stream)) {
                // The count is written first as a four-byte int, matching the ReadInt32 in the
                // byte-array constructor.
                writer.Write(parameters.Count);
                for (int parameter = 0; parameter < parameters.Count; ++parameter) {
                    writer.Write(parameters[parameter].GetPrimaryColor().r);
                    writer.Write(parameters[parameter].GetPrimaryColor().g);
                    writer.Write(parameters[parameter].GetPrimaryColor().b);
                    writer.Write(parameters[parameter].GetSecondaryColor().r);
                    writer.Write(parameters[parameter].GetSecondaryColor().g);
                    writer.Write(parameters[parameter].GetSecondaryColor().b);
                    writer.Write(parameters[parameter].GetAccentColor().r);
                    writer.Write(parameters[parameter].GetAccentColor().g);
                    writer.Write(parameters[parameter].GetAccentColor().b);
                    writer.Write(parameters[parameter].GetEnabled());
                }
            }
            // ToArray is called after the writer is disposed, which MemoryStream still allows, so
            // every written byte is included.
            bytes = stream.ToArray();
        }
        return bytes;
    }
}
