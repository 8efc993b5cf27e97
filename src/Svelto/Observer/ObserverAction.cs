namespace Svelto.Observer
{
    /// <summary>
    /// What an observer runs with each value it is told of.
    /// </summary>
    public delegate void ObserverAction<ActionType>(ref ActionType actionType);
}
