/// <summary>
/// Exposes a read-only firing audio name string.
/// </summary>
internal interface IFiringAudio
{
    string firingAudio { get; }
}
