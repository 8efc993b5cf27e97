/*
 * Component with a fade-in flag, priority and duration that executes a WorldSwitchMode.
 */
using Svelto.ES.Legacy;

internal interface WorldComponent : IComponent
{
    bool FadeIn { get; }
    int Priority { get; }
    float Duration { get; }
    void Execute(WorldSwitchMode mode);
}
