/// <summary>
/// A sound entity that tells, with its id, when its object is disabled.
/// </summary>
interface SoundEventSource
{
    Svelto.ECS.Legacy.Dispatcher<SoundEventSource, int> objectDisabled { get; }
}
