/*
 * Holds a dictionary from strings to integer indices; the reference cannot be replaced after
 * construction.
 */
using System.Collections.Generic;

internal sealed class StringIndexMap
{
	public readonly Dictionary<string, int> indexMap;

	public StringIndexMap(Dictionary<string, int> indexMap)
	{
		this.indexMap = indexMap;
	}
}
