using Svelto.ECS;

/// <summary>
/// Component of an avatar that its node (AvatarNode) holds: whether the avatar is spotted, with an
/// event when that changes, and when the spotting engine last checked it.
/// </summary>
internal interface WeaponData
{
    DispatchOnChange<bool> GetIsSpotted();
    float GetLastCheckTime();
    void SetLastCheckTime(float time);
}
