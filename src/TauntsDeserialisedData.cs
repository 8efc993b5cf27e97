using System.Collections.Generic;

/// <summary>
/// The taunts that the server lists, as it sends them.
/// </summary>
internal sealed class TauntsDeserialisedData
{
	public readonly Dictionary<string, object> data;

	public TauntsDeserialisedData(Dictionary<string, object> data)
	{
		this.data = data;
	}
}
