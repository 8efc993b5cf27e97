/// <summary>
/// Single settable float steering angle.
/// </summary>
internal interface ISteeringState
{
    float steeringAngle { get; set; }
}
