/// <summary>
/// Dice component of a match node; its engines read nothing from it.
/// </summary>
internal interface die
{
}
