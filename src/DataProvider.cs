/// <summary>
/// The ground height of the level: the height of the marker that the level registers, zero while
/// there is none.
/// </summary>
internal sealed class DataProvider
{
	private float groundHeight;

	public void RegisterGroundHeightMarker(GroundHeightMarker marker)
	{
		groundHeight = marker.transform.position.y;
	}

	public float ajvz()
	{
		return groundHeight;
	}
}
