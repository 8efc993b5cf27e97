using System.IO;

/// <summary>
/// Whether an enemy player has come to threaten the local team's base, or has gone; one byte on
/// the wire.
/// </summary>
sealed class BaseThreatData : MessageBase
{
    private bool threatening;

    public BaseThreatData(byte[] data) : base(data)
    {
    }

    public BaseThreatData(bool threatening)
    {
        this.threatening = threatening;
    }

    public bool IsThreatening()
    {
        return threatening;
    }

    public override byte[] Serialize()
    {
        return new byte[] { (byte)(threatening ? 1 : 0) };
    }

    public override void Deserialize(byte[] data)
    {
        threatening = data[0] != 0;
    }
}
