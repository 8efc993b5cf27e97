/// <summary>
/// Whether the recycler takes a type of cube.
/// </summary>
public enum CubeInfo2
{
	NotRecyclable,
	Recyclable
}
