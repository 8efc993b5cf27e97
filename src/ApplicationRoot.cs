/// <summary>
/// The root object of the startup context: MainInstaller binds the startup services and then
/// builds this from them. Nothing reads it after that.
/// </summary>
internal sealed class ApplicationRoot
{
}
