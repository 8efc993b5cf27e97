/// <summary>
/// damageRadius can be set, while coneAngle and additionalHits are read-only here.
/// </summary>
interface IExplosionSettings
{
    float damageRadius { get; set; }
    float coneAngle { get; }
    int additionalHits { get; }
}
