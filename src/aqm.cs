/// <summary>
/// Where a capture point shows on screen, as a CapturePointVisualPosition value.
/// </summary>
internal interface aqm
{
    int GetVisualPosition();
}
