/// <summary>
/// A robot shop entry's robot: the data of its cubes and of their colours.
/// </summary>
internal sealed class ItemDataResult
{
    public byte[] robotData;
    public byte[] colourData;
}
