/// <summary>
/// Holds a server endpoint array by reference; SetItems replaces it and GetItems returns that same
/// array.
/// </summary>
internal sealed class ItemListHolder
{
    ServerEndpoint[] items;

    public ItemListHolder(ServerEndpoint[] endpoints)
    {
        SetItems(endpoints);
    }

    public ServerEndpoint[] GetItems()
    {
        return items;
    }

    public void SetItems(ServerEndpoint[] endpoints)
    {
        items = endpoints;
    }
}
