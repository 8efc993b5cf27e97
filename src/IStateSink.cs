/// <summary>
/// Sets a ScreenLayer state and adds or removes IGameTimerPresenter listeners.
/// </summary>
interface IStateSink
{
    void SetState(ScreenLayer layer);
    void AddStateListener(IGameTimerPresenter listener);
    void RemoveStateListener(IGameTimerPresenter listener);
}
