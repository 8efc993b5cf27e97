/*
 * Posts the VO_TDM_Intro audio event to the sound queue. PlayIntroVo is passed to Lifecycle.jic
 * after injection and to Lifecycle.jid when the framework is destroyed.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class IntroVoPlayer : IInitialize, IWaitForFrameworkDestruction
{
    [Inject]
    public SoundEventQueue Audio { private get; set; }

    [Inject]
    public ConfigProvider Lifecycle { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        Lifecycle.jic(new Action(PlayIntroVo));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Lifecycle.jid(new Action(PlayIntroVo));
    }

    private void PlayIntroVo()
    {
        Audio.Post(AudioFabricEvent.Name(AudioFabricGameEvents.VO_TDM_Intro));
    }
}
