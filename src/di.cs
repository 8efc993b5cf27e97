/// <summary>
/// The request bound to wt. Nothing in the client creates it, so it only keeps the EntityId it is given.
/// </summary>
internal sealed class di : wt
{
    EntityId dependency;

    public void Inject(EntityId value)
    {
        dependency = value;
    }

    public void Execute()
    {
    }
}
