/// <summary>
/// One float source value, both readable and writable here.
/// </summary>
interface IFloatSource
{
    float GetSourceValue();
    void SetSourceValue(float value);
}
