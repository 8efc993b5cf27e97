using Svelto.ECS.Legacy;

/// <summary>
/// Tells, with the weapon's node id, that a shot was refused because something blocked it.
/// </summary>
interface IShotBlockedComponent
{
    Dispatcher<IShotBlockedComponent, int> GetShotBlockedDispatcher();
}
