/// <summary>
/// Extends IInvitablePresenter with player data assignment and a Refresh call.
/// </summary>
internal interface IPartyItemPresenter : IInvitablePresenter
{
    void SetDataSource(BrawlInfo playerData);
    void Refresh();
}
