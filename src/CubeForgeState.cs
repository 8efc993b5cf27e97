/// <summary>
/// Whether the forge can make a cube.
/// </summary>
public enum CubeForgeState
{
	None,
	NotObtainable,
	Obtainable,
	/// <summary>
	/// The forge's screen names a cube that it sells, one the player can obtain, a store cube.
	/// </summary>
	StoreCube = Obtainable
}
