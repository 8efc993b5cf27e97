/// <summary>
/// The request bound to aas. Nothing in the client creates it, so it only keeps the ImageCatalog it is given.
/// </summary>
internal sealed class dai : aas
{
    ImageCatalog dependency;

    public void Inject(ImageCatalog value)
    {
        dependency = value;
    }

    public void Execute()
    {
    }
}
