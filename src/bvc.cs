/// <summary>
/// The request bound to zt. Nothing in the client creates it.
/// </summary>
internal sealed class bvc : zt
{
    public void Execute()
    {
    }
}
