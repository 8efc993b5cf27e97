/// <summary>
/// First component of a particle node; its engines read nothing from it.
/// </summary>
internal interface dhy
{
}
