/// <summary>
/// Gives a read-only wheel scroll scale.
/// </summary>
interface IWheelSettings
{
    float wheelScrollScale { get; }
}
