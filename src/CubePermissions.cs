/// <summary>
/// Immutable set of three flags, locked, protected and restricted, fixed at construction.
/// </summary>
internal struct CubePermissions
{
    public readonly bool IsLocked;
    public readonly bool IsProtected;
    public readonly bool IsRestricted;

    public CubePermissions(bool isLocked, bool isProtected, bool isRestricted)
    {
        IsLocked = isLocked;
        IsProtected = isProtected;
        IsRestricted = isRestricted;
    }
}
