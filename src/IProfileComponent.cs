/// <summary>
/// Profile component of a profile node; its engines read nothing from it.
/// </summary>
internal interface IProfileComponent
{
}
