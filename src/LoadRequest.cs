/// <summary>
/// Mutable holder for one load entry: an id, a label, an index, lock and visibility flags, and the
/// WeaponSessionData it refers to, all set by the constructor.
/// </summary>
sealed class LoadRequest
{
    public int Id;
    public string Label;
    public int Index;
    public WeaponSessionData Descriptor;
    public bool IsLocked;
    public bool IsVisible;

    public LoadRequest(int id, string label, int index, bool isLocked, WeaponSessionData descriptor, bool isVisible)
    {
        Id = id;
        Label = label;
        Index = index;
        IsLocked = isLocked;
        Descriptor = descriptor;
        IsVisible = isVisible;
    }
}
