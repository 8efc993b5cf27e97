/// <summary>
/// Enumerates four values, Warning through Note, numbered 0 to 3.
/// </summary>
enum LogSource
{
    Warning = 0,
    Mute = 1,
    Suspension = 2,
    Note = 3,
}
