/// <summary>
/// Receives a MusicManager through a single setter method.
/// </summary>
internal interface IChatHandler2
{
    void SetMusicManager(MusicManager musicManager);
}
