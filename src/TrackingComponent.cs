/// <summary>
/// Two read-only strings, loopAudioEvent and loopAudioParameter.
/// </summary>
interface TrackingComponent
{
    string loopAudioEvent { get; }
    string loopAudioParameter { get; }
}
