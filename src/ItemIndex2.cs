/// <summary>
/// Read-only int wrapper; default(ItemIndex2) holds 0.
/// </summary>
internal struct ItemIndex2
{
    public readonly int Value;

    public ItemIndex2(int value)
    {
        Value = value;
    }
}
