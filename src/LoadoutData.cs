/// <summary>
/// Single settable float track speed.
/// </summary>
internal interface LoadoutData
{
    float trackSpeed { get; set; }
}
