/// <summary>
/// State component of a client entity node; its engines read nothing from it.
/// </summary>
internal interface chp
{
}
