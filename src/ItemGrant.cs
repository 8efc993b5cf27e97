/// <summary>
/// Holds one granted item: its category, its definition and a quantity that defaults to one.
/// </summary>
internal sealed class ItemGrant
{
    public ItemCategory Category;
    public ItemDefinition Item;
    public int Quantity;

        public ItemGrant(ItemCategory category, ItemDefinition item, int quantity = 1)
        {
            this.Category = category;
            this.Item = item;
            this.Quantity = quantity;
        }
}
