/// <summary>
/// Holds a settable Quad value under the name TTS.
/// </summary>
internal interface IAudioTrackHolder
{
    Quad TTS { get; set; }
}
