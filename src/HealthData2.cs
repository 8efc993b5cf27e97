interface HealthData2
{
    /// <summary>
    /// Single float with a getter and setter.
    /// </summary>
    float GetValue();
    void SetValue( float value );
    float GetIntensity() { return GetValue(); }
    float __n885b9efb63e52314dec44af4() { return GetValue(); }
}
