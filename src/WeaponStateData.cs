/// <summary>
/// Component of a cube's machine dimensions that its node (CubeNode) holds: the size of the
/// machine and its centre, which the teleport reads to fit the machine at its target.
/// </summary>
internal interface WeaponStateData
{
	UnityEngine.Vector3 __nd93cdeeb58a6fbb1e99a1bfe();
	UnityEngine.Vector3 __n99b4633f8977e7af584961ea();
}
