/// <summary>
/// Crate filter with an enabled flag and up to two categories, which are Undefined when unset.
/// </summary>
struct CrateFilter
{
    public bool Enabled;
    public Loot.CrateCategory FirstCategory;
    public Loot.CrateCategory SecondCategory;

    /// <summary>
    /// Sets only the flag; both categories become Undefined.
    /// </summary>
    public CrateFilter(bool state)
    {
        Enabled = state;
        FirstCategory = Loot.CrateCategory.Undefined;
        SecondCategory = Loot.CrateCategory.Undefined;
    }

    public CrateFilter(bool state, Loot.CrateCategory cc, Loot.CrateCategory cd)
    {
        Enabled = state;
        FirstCategory = cc;
        SecondCategory = cd;
    }
}
