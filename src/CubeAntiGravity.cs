using UnityEngine;

/// <summary>
/// A helium cube. It knows how many of the machine's helium cubes are active, and its functional
/// parts are turned on and off with the machine's.
/// </summary>
internal sealed class CubeAntiGravity : MonoBehaviour
{
	public int numberHeliumCubes;
	/// <summary>
	/// The parts that make the cube work, rather than only show it.
	/// </summary>
	public Behaviour[] functionals = new Behaviour[0];

	public void SetFunctionalsEnabled(bool enabled)
	{
		for (int i = 0; i < functionals.Length; i++)
		{
			functionals[i].enabled = enabled;
		}
	}
}
