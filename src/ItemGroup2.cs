/*
 * Holds an id, a name and int-keyed bindings, the dictionary created empty.
 */
using System.Collections.Generic;

internal sealed class ItemGroup2
{
	public int Id;

	public string Name;

	public Dictionary<int, ActionElementBinding> Items = new Dictionary<int, ActionElementBinding>();
}
