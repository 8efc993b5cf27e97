/// <summary>
/// Read-only turn acceleration and maximum rate, in rotational and tangential forms.
/// </summary>
internal interface AudioComponent
{
    float turnAcceleration { get; }
    float turnMaxRate { get; }
    float turnTangentalAcceleration { get; }
    float turnTangentalMaxSpeed { get; }
}
