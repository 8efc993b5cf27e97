using UnityEngine;

/// <summary>
/// The rest of PlayerHealAudioPlayer: it listens to the health changes once injected, and takes its
/// sound objects from the pool, which takes each back when it is disabled.
/// </summary>
internal sealed partial class PlayerHealAudioPlayer
{
    public void OnDependenciesInjected()
    {
        Health.AddDeltaListener(OnPlayerHealed);
    }

    private GameObject UseAudioGameObject()
    {
        GameObject audioObject = Pool.Use(1, CreateAudioGameObject);
        audioObject.SetActive(true);
        return audioObject;
    }

    private GameObject CreateAudioGameObject()
    {
        return GameObjectPoolExtensions.AddRecycleOnDisableForAudio(Pool);
    }
}
