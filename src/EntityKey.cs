/// <summary>
/// An immutable wrapper around an integer id, set once in the constructor.
/// </summary>
struct EntityKey
{
    public readonly int Id;

    public EntityKey(int id)
    {
        this.Id = id;
    }
}
