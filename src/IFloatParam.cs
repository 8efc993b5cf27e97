/// <summary>
/// A single float parameter, read and written through paired methods.
/// </summary>
interface IFloatParam
{
    float GetParam();
    void SetParam(float value);
}
