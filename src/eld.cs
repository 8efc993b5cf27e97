/// <summary>
/// Time for which a player hit by a locator stays marked.
/// </summary>
internal interface eld
{
    float GetPlayerHitTime();
}
