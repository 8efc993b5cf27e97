/// <summary>
/// The reach of an item in the world: the radius that it covers and the range at which it can be
/// targeted.
/// </summary>
interface ItemStats
{
    float GetRadius();
    float GetRange();
}
