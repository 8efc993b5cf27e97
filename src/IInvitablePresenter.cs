/// <summary>
/// A presenter of a list item or tooltip that can be shown and hidden.
/// </summary>
internal interface IInvitablePresenter
{
    void SetActive(bool active);
}
