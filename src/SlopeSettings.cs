/// <summary>
/// Gives slope angles of maximum and minimum friction and a minimum friction scalar.
/// </summary>
interface SlopeSettings
{
    float angleWithMaxFriction { get; }

    float angleWithMinFriction { get; }

    float minFrictionScalar { get; }
}
