/// <summary>
/// Single settable float named received.
/// </summary>
internal interface IReceiver
{
    float received { get; set; }
}
