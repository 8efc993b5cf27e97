/// <summary>
/// Immutable pair of an integer id and an active flag.
/// </summary>
struct KeyedFlag
{
    public readonly int Id;
    public readonly bool isActive;

    public KeyedFlag(int id, bool active)
    {
        Id = id;
        isActive = active;
    }
}
