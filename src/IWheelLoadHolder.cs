/// <summary>
/// Share of the drive force that a wheel carries.
/// </summary>
internal interface IWheelLoadHolder
{
    float wheelLoad { get; set; }
}
