/// <summary>
/// A get and set pair for a float delay value.
/// </summary>
interface IDelayState
{
    float GetDelay();
    void SetDelay(float value);
}
