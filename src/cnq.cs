/// <summary>
/// The request bound to eee. Nothing in the client creates it, so it only keeps the EntryDictionaryHolder it is given.
/// </summary>
internal sealed class cnq : eee
{
    EntryDictionaryHolder dependency;

    public void Inject(EntryDictionaryHolder value)
    {
        dependency = value;
    }

    public void Execute()
    {
    }
}
