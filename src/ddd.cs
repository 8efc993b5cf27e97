/// <summary>
/// Share of the drive force that a wheel carries.
/// </summary>
internal interface ddd
{
    float wheelLoad { get; set; }
}
