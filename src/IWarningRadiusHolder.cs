/// <summary>
/// Radius around a locator inside which players are warned and stunned; the EMP stats set it.
/// </summary>
internal interface IWarningRadiusHolder
{
    float GetWarningRadius();
    void SetWarningRadius(float radius);
}
