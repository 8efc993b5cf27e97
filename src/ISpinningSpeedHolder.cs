/// <summary>
/// How fast a spinning part turns, from 0 at rest to 1 at full speed.
/// </summary>
internal interface ISpinningSpeedHolder
{
    float normalizedSpinningSpeed { get; }
}
