/// <summary>
/// A get and set pair for a float threshold value.
/// </summary>
interface IThresholdState
{
    float GetThreshold();
    void SetThreshold(float value);
}
