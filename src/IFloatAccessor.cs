/// <summary>
/// One float, read through GetFloat and written through SetFloat.
/// </summary>
interface IFloatAccessor
{
    float GetFloat();
    void SetFloat(float value);
}
