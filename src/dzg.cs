/// <summary>
/// Component of the entity node set in slot 2; its engines read nothing from it.
/// </summary>
internal interface dzg
{
}
