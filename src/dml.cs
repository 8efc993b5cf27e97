/// <summary>
/// The request bound to dpq. Nothing in the client creates it.
/// </summary>
internal sealed class dml : dpq
{
    public void Execute()
    {
    }
}
