/// <summary>
/// A widget of the GUI that registers itself with its presenter.
/// </summary>
internal interface IGuiWidget
{
}
