/// <summary>
/// Component of a cube's machine dimensions that its node (CubeNode) holds: the size of the
/// machine and its centre, which the teleport reads to fit the machine at its target.
/// </summary>
internal interface WeaponStateData
{
	UnityEngine.Vector3 GetMachineSize();
	UnityEngine.Vector3 GetMachineCenter();
}
