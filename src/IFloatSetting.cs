/// <summary>
/// One float setting, read with GetSettingValue and written with SetSettingValue.
/// </summary>
interface IFloatSetting
{
    float GetSettingValue();
    void SetSettingValue(float value);
}
