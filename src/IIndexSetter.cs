/// <summary>
/// Extends the party item and invitable presenters with setters for a primary and a secondary
/// index.
/// </summary>
interface IIndexSetter : IPartyItemPresenter, IInvitablePresenter
{
    void SetPrimaryIndex(int index);
    void SetSecondaryIndex(int index);
}
