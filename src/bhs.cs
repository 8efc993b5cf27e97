/// <summary>
/// Component of the entity node set in slot 5; its engines read nothing from it.
/// </summary>
internal interface bhs
{
}
