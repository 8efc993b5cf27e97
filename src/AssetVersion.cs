/// <summary>
/// Pairs an asset name with an unsigned version number, both held in public fields that can be
/// changed after construction.
/// </summary>
internal sealed class AssetVersion
{
    public string Name;
    public uint Version;

    public AssetVersion(string name, uint version)
    {
        Name = name;
        Version = version;
    }
}
