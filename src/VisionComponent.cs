/// <summary>
/// Component of a machine part: whether the part has stopped.
/// </summary>
internal interface VisionComponent
{
    bool stopped { get; set; }
}
