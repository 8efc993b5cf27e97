/// <summary>
/// Stores the current and previous stopped flags, both settable.
/// </summary>
interface IStoppedState
{
    bool stopped { get; set; }

    bool previousStoppedState { get; set; }
}
