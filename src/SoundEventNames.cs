/// <summary>
/// The sound events of a looping sound at each of its levels: the one that starts it, its loop,
/// and the one that ends it.
/// </summary>
interface SoundEventNames
{
    string[] soundEvent { get; }
    string[] loopSoundEvent { get; }
    string[] stopSoundEvent { get; }
}
