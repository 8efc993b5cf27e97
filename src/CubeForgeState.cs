/// <summary>
/// Whether the forge can make a cube, or the cube is bought in the store instead.
/// </summary>
public enum CubeForgeState
{
	None,
	NotObtainable,
	Obtainable,
	StoreCube
}
