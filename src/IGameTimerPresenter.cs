/// <summary>
/// Applies a screen layer style to a game timer.
/// </summary>
interface IGameTimerPresenter
{
    void SetStyle( ScreenLayer layer );
}
