/// <summary>
/// The request bound to dgb. Nothing in the client creates it, so it only keeps the acd it is given.
/// </summary>
internal sealed class bzn : dgb
{
    acd dependency;

    public void Inject(acd value)
    {
        dependency = value;
    }

    public void Execute()
    {
    }
}
