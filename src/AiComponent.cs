/// <summary>
/// AI component of a machine's game node; its engines read nothing from it.
/// </summary>
internal interface AiComponent
{
}
