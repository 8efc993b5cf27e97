/// <summary>
/// Legacy engine of the match, registered before the arena build state. Its callers tell nothing
/// more of it, so it does nothing more.
/// </summary>
internal sealed class abv : Svelto.ES.Legacy.IEngine
{
	public System.Type[] AcceptedComponents()
	{
		return new System.Type[0];
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
	}
}
