/// <summary>
/// Audio event looped while a part is retracted.
/// </summary>
internal interface IRetractedLoopAudio
{
    string GetRetractedLoopEvent();
}
