/// <summary>
/// Exposes a read-only no-fire audio name string.
/// </summary>
internal interface INoFireAudioSource
{
    string noFireAudio { get; }
}
