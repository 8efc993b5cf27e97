/// <summary>
/// The request bound to amv. Nothing in the client creates it.
/// </summary>
internal sealed class axg : amv
{
    public void Execute()
    {
    }
}
