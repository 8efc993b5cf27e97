/// <summary>
/// Stores one settable float distance factor.
/// </summary>
interface IDistanceFactorHolder
{
    float distanceFactor { get; set; }
}
