using Mothership.GUI.Party;

internal interface PartyIconBase
{
    string GetName();
    /// <summary>
    /// Owner is typed object, so any type of caller can be assigned.
    /// </summary>
    void SetOwner(object owner);
    bool IsReady();
    void SetPartyIcon(ISharedPartyIcon icon);
}
