/// <summary>
/// One float scalar, read with GetScalar and written with SetScalar.
/// </summary>
interface IScalarSetting
{
    float GetScalar();
    void SetScalar(float value);
}
