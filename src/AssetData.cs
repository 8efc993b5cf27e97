/*
 * Serializable name-and-size record; ToString shows the size divided by 1024 using integer
 * division.
 */
using System;

[Serializable]
internal sealed class AssetData
{
    public string assetName;
    public long assetSize;

    public override string ToString()
    {
        return StringLookup.Lookup(1458736823) + assetName + StringLookup.Lookup(1458736792) + assetSize/1024;
    }
}
