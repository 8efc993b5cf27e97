/// <summary>
/// When an eye next blinks and next looks around, as times of the game's clock.
/// </summary>
internal sealed class TimerData
{
    public float nextBlinkTime;
    public float nextLookTime;
}
