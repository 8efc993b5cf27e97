/// <summary>
/// Whether an item is kept from firing.
/// </summary>
internal interface dwl
{
    bool IsBlocked();
}
