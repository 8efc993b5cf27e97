/// <summary>
/// Extends IInvitablePresenter with player data assignment and a Reset call.
/// </summary>
internal interface IPartyItemPresenter : IInvitablePresenter
{
    void SetPlayerData(BrawlInfo playerData);
    void Reset();
}
