/*
 * A shot delay, a per-group fire-period array and a Dispatcher carrying an ItemDescriptor.
 */
using Svelto.ECS.Legacy;

interface IWeaponTiming
{
    float delayBetweenShots { get; set; }
    float[] groupFirePeriod { get; set; }
    Dispatcher<IWeaponTiming, ItemDescriptor> timingsLoaded { get; }
}
