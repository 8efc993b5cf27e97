using Mothership.GUI.Party;

internal interface PartyIconBase
{
    string GetMemberName();
    /// <summary>
    /// The event is typed object, so any type of party event can be passed.
    /// </summary>
    void HandlePartyEvent(object partyEvent);
    bool IsIconHidden();
    void SetIcon(ISharedPartyIcon icon);
}
