/*
 * Keeps one string, set by the constructor through a private setter and read back with GetName.
 */
using System.Diagnostics;

internal sealed class SessionNameHolder
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	public SessionNameHolder(string version)
	{
		this.SetName(version);
	}

	public string GetName()
	{
		return this.name;
	}

	private void SetName(string value)
	{
		this.name = value;
	}
}
