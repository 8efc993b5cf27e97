/// <summary>
/// Stores settable buff stack expiry time, damage per stack and maximum stacks.
/// </summary>
interface WeaponBuffStats
{
    float buffStackExpireTime { get; set; }

    int buffDamagePerStack { get; set; }

    int buffMaxStacks { get; set; }
}
