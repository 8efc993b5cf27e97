/// <summary>
/// A get and set pair for a float speed value.
/// </summary>
interface ISpeedState
{
    float GetSpeed();
    void SetSpeed(float value);
}
