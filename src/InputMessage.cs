/// <summary>
/// Encodes a player id and a PlayerInputData into three bytes and decodes them back. The first byte
/// holds the id, followed by a 16-bit set of bit flags that PackInput builds and UnpackInput reads.
/// </summary>
internal sealed class InputMessage : MessageBase {
    public int PlayerId;
    public PlayerInputData Input;
    public InputMessage(byte[] data) : base(data) {
    }
    public InputMessage(int playerId, PlayerInputData input) {
        PlayerId = playerId;
        Input = input;
    }
    /// <summary>
    /// With this constructor PlayerId stays 0, so the message is sent with id 0.
    /// </summary>
    public InputMessage(PlayerInputData input) {
        Input = input;
    }
    public override byte[] Serialize() {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream)) {
                // Only the low 8 bits survive the cast. An id of 300 is written as 44, so ids
                // above 255 cannot round-trip.
                writer.Write((byte)PlayerId);
                // BinaryWriter writes the short with its low byte first. For example, asbx set, a
                // negative asbv and ascb set give 1 | 32 | 256 = 289, which is stored as the bytes
                // 0x21 0x01.
                writer.Write(PackInput());
                return stream.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] data) {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
                PlayerId = reader.ReadByte();
                UnpackInput(reader.ReadInt16());
            }
        }
    }
    private short PackInput() {
        short flags = 0;
        if (Input.asbx) {
            flags |= 1;
        }
        if (Input.asby) {
            flags |= 2;
        }
        if (Input.asbz) {
            flags |= 8;
        }
        // Axes keep only their sign: 0.3 comes back as 1, -2 comes back as -1, and 0 sets neither
        // bit. No field ever sets bit value 4.
        if (Input.asbv > 0f) {
            flags |= 16;
        } else if (Input.asbv < 0f) {
            flags |= 32;
        }
        if (Input.asbw > 0f) {
            flags |= 64;
        } else if (Input.asbw < 0f) {
            flags |= 128;
        }
        if (Input.ascb) {
            flags |= 256;
        }
        if (Input.asca) {
            flags |= 512;
        }
        return flags;
    }
    private void UnpackInput(short flags) {
        // Starts from a new PlayerInputData, so only the bits present in flags are applied to it.
        Input = new PlayerInputData();
        if ((flags & 1) != 0) {
            Input.asbx = true;
        }
        if ((flags & 2) != 0) {
            Input.asby = true;
        }
        if ((flags & 8) != 0) {
            Input.asbz = true;
        }
        if ((flags & 16) != 0) {
            Input.asbv = 1f;
        } else if ((flags & 32) != 0) {
            Input.asbv = -1f;
        }
        if ((flags & 64) != 0) {
            Input.asbw = 1f;
        } else if ((flags & 128) != 0) {
            Input.asbw = -1f;
        }
        if ((flags & 256) != 0) {
            Input.ascb = true;
        }
        if ((flags & 512) != 0) {
            Input.asca = true;
        }
    }
}
