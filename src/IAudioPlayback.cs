/// <summary>
/// Single settable flag telling whether audio is playing.
/// </summary>
internal interface IAudioPlayback
{
    bool audioPlaying { get; set; }
}
