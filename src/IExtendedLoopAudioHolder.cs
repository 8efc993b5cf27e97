/// <summary>
/// Audio event looped while a part is extended.
/// </summary>
internal interface IExtendedLoopAudioHolder
{
    string GetExtendedLoopEvent();
}
