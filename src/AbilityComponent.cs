/// <summary>
/// Whether a weapon's firing effects are held back, as for a weapon whose shots must not show.
/// </summary>
internal interface AbilityComponent
{
    bool IsSuppressed();
}
