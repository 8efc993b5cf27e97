/// <summary>
/// Animator component of a weapon's view node; its engines read nothing from it.
/// </summary>
internal interface AnimatorData
{
}
