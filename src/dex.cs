/// <summary>
/// The network service that MultipleFireMissesCommand is given as Network and never reads; no binding
/// provides it.
/// </summary>
internal interface dex
{
}
