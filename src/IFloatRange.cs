/// <summary>
/// A single float value with a getter and setter, not a pair of bounds.
/// </summary>
interface IFloatRange
{
    float GetRangeValue();
    void SetRangeValue(float value);
}
