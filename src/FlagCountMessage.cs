using System;
using ProtoBuf;

[ProtoContract]
internal sealed class FlagCountMessage {
    private bool isEnabled;
    private int amount;
    /// <summary>
    /// Protobuf needs a parameterless constructor to create instances while deserialising.
    /// </summary>
    [Obsolete("Used only by Protobuf")]
    public FlagCountMessage() {
    }
    public FlagCountMessage(bool isEnabled, int amount) {
        IsEnabled = isEnabled;
        Amount = amount;
    }

    /// <summary>
    /// Protobuf field numbers are part of the wire format, so they must stay fixed for old and new
    /// clients to agree.
    /// </summary>
    [ProtoMember(1)]
    public bool IsEnabled {
        get {
            return isEnabled;
        }
        set {
            isEnabled = value;
        }
    }
    [ProtoMember(2)]
    public int Amount {
        get {
            return amount;
        }
        set {
            amount = value;
        }
    }
}
