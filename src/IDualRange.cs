/// <summary>
/// Holds a minimum and a maximum float; the interface imposes no ordering between them.
/// </summary>
interface IDualRange
{
    float GetRangeMin();
    void SetRangeMin(float value);
    float GetRangeMax();
    void SetRangeMax(float value);
}
