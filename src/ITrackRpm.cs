/// <summary>
/// The track's turning speed in revolutions per minute, written each step from the track speed.
/// </summary>
interface ITrackRpm
{
    float rpm { get; set; }
}
