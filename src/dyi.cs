/// <summary>
/// Radius around a locator inside which players are warned and stunned; the EMP stats set it.
/// </summary>
internal interface dyi
{
    float GetWarningRadius();
    void SetWarningRadius(float radius);
}
