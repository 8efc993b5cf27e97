/// <summary>
/// A presenter of a view.
/// </summary>
interface IPresenter
{
}
