/// <summary>
/// Two read-only floats: a maximum height change speed and a height acceleration.
/// </summary>
interface IHeightControl
{
    float heightMaxChangeSpeed { get; }
    float heightAcceleration { get; }
}
