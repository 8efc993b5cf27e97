interface IItemHolder
{
    ItemDescriptor itemDescriptor { get; }
}
