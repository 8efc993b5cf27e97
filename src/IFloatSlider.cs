/// <summary>
/// One float slider value with a matching getter and setter.
/// </summary>
interface IFloatSlider
{
    float GetSliderValue();
    void SetSliderValue(float value);
}
