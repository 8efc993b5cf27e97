/// <summary>
/// The request bound to bzp. Nothing in the client creates it, so it only keeps the TextureLookup it is given.
/// </summary>
internal sealed class axu : bzp
{
    TextureLookup dependency;

    public void Inject(TextureLookup value)
    {
        dependency = value;
    }

    public void Execute()
    {
    }
}
