/// <summary>
/// Component of a movement part's node; the vehicle physics engine sets turning on every part of a
/// machine while the machine turns on the spot.
/// </summary>
internal interface LifetimeComponent
{
    bool turning { get; set; }
}
