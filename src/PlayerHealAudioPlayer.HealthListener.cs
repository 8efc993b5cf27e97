/// <summary>
/// The rest of PlayerHealAudioPlayer: it listens to the health changes once injected.
/// </summary>
internal sealed partial class PlayerHealAudioPlayer
{
    public void OnDependenciesInjected()
    {
        Health.AddDeltaListener(OnPlayerHealed);
    }
}
