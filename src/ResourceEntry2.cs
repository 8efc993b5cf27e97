/// <summary>
/// Immutable record of a key, a channel type and a path, all fixed by the constructor.
/// </summary>
internal struct ResourceEntry2
{
    public readonly string key;
    public readonly ChannelType channelType;
    public readonly string path;

    public ResourceEntry2(string a, ChannelType b, string c)
    {
        key = a;
        path = c;
        channelType = b;
    }
}
