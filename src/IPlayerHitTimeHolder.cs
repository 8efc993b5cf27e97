/// <summary>
/// Time for which a player hit by a locator stays marked (stunned); the EMP stats set it.
/// </summary>
internal interface IPlayerHitTimeHolder
{
    float GetPlayerHitTime();
    void SetPlayerHitTime(float stunTime);
}
