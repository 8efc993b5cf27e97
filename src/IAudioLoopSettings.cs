/// <summary>
/// Names a loop audio event and its parameter as read-only strings.
/// </summary>
interface IAudioLoopSettings
{
    string loopAudioEvent { get; }

    string loopAudioParameter { get; }
}
