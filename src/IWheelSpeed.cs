/// <summary>
/// Stores one settable float wheel speed.
/// </summary>
interface IWheelSpeed
{
    float wheelSpeed { get; set; }
}
