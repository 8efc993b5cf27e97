/// <summary>
/// The request bound to djg. Nothing in the client creates it.
/// </summary>
internal sealed class bnh : djg
{
    public void Execute()
    {
    }
}
