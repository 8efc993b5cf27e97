/// <summary>
/// Two read-only floats, a level acceleration and a maximum level rate.
/// </summary>
interface ILevelTuning
{
    float levelAcceleration { get; }
    float levelMaxRate { get; }
}
