/// <summary>
/// The sound of switching weapons, bound in the container and injected when the game context
/// starts. No caller names a dependency or member of it.
/// </summary>
internal sealed class WeaponSwitchSoundEngine
{
}
