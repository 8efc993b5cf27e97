/// <summary>
/// Audio event looped while a part is extended.
/// </summary>
internal interface eff
{
    string GetExtendedLoopEvent();
}
