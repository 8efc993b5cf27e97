using System.Collections.Generic;

/// <summary>
/// One purchase that the shop reports: its item type and what it gave, premium time, crates or
/// cubes.
/// </summary>
internal sealed class PurchaseRequestData
{
	public readonly ShopItemType ShopItemType;
	public PremiumPurchaseResponse premiumPurchaseResponse;
	public string crateType;
	public int totalCrates;
	public Dictionary<uint, uint> newCubeTotals;
	public Dictionary<string, object> cubesAwarded;

	public PurchaseRequestData(ShopItemType shopItemType)
	{
		ShopItemType = shopItemType;
	}
}
