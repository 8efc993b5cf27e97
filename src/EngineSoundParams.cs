/// <summary>
/// Rate and limit float values with setters, plus a read-only offset.
/// </summary>
internal interface EngineSoundParams
{
    float GetRate();
    void SetRate(float rate);
    float GetLimit();
    void SetLimit(float limit);
    float GetOffset();
}
