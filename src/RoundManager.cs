/*
 * Hands PlayIntroVo to SceneEvents.jic once dependencies are injected, and to SceneEvents.jid when
 * the framework is destroyed. When called, the callback posts the VO_RBA_Intro event to the
 * injected sound queue.
 */
using Svelto.Context;
using Svelto.IoC;

sealed class RoundManager : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    public SoundEventQueue AudioPlayer { private get; set; }

    [Inject]
    public ConfigProvider SceneEvents { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        SceneEvents.jic(PlayIntroVo);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        SceneEvents.jid(PlayIntroVo);
    }

    void PlayIntroVo()
    {
        AudioPlayer.Post(AudioFabricEvent.Name(AudioFabricGameEvents.VO_RBA_Intro));
    }
}
