/// <summary>
/// Returns a minimum and a maximum float.
/// </summary>
interface SoundFadeSettings
{
    float GetMin();
    float GetMax();
}
