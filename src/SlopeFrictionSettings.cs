/// <summary>
/// Component of a wheel: how its grip falls on a slope. Below angleWithMinFriction from world up
/// the grip is scaled by minFrictionScalar; towards angleWithMaxFriction it returns to full.
/// </summary>
internal interface SlopeFrictionSettings
{
    float angleWithMinFriction { get; }
    float angleWithMaxFriction { get; }
    float minFrictionScalar { get; }
}
