/// <summary>
/// Navigation component of a wheel node; its engines read nothing from it.
/// </summary>
internal interface cqm
{
}
