/// <summary>
/// What dgb takes; nothing in the client builds one.
/// </summary>
internal sealed class acd
{
}
