/// <summary>
/// Radius around a locator inside which players are warned.
/// </summary>
internal interface dyi
{
    float GetWarningRadius();
}
