/// <summary>
/// Whether an item is kept from firing.
/// </summary>
internal interface IItemBlockedState
{
    bool IsBlocked();
}
