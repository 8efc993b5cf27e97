using System.Collections;

/// <summary>
/// The preloading of a battle's assets while its lobby loads: the lobby waits until it is done.
/// </summary>
internal sealed class PreloadService
{
	private bool preloaded;

	public IEnumerator Preload()
	{
		// The assets come with the battle's scene; the preload is done once it had a frame.
		yield return null;
		preloaded = true;
	}

	/// <summary>
	/// A multiplayer battle's lobby waits for the preload without starting it: waiting runs it.
	/// </summary>
	public IEnumerator WaitForPreload()
	{
		if (!preloaded)
		{
			yield return Preload();
		}
	}
}
