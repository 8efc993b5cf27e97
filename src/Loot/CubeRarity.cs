namespace Loot
{
    public enum CubeRarity
    {
		//-1 - Undefined is kept as a distinct type for legacy reasons - some places are comparing with greater than 0
		Undefined = -1,
		/// <summary>
		/// Legendary is 4. An unset field reads as Common, not Undefined.
		/// </summary>
		Common = 0,
        Uncommon,
        Rare,
        Epic,
        Legendary
    }
}
