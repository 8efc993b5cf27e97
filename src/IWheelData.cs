/// <summary>
/// Settable wheel radius and inverse circumference floats.
/// </summary>
internal interface IWheelData
{
    float wheelRadius { get; set; }
    float inverseCircumference { get; set; }
}
