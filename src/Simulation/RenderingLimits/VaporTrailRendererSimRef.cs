using UnityEngine;

namespace Simulation.RenderingLimits
{
	/// <summary>
	/// The vapour trail of a cube in the simulation; the machine's builder counts these against the
	/// limit of trails drawn and removes those past it.
	/// </summary>
	internal sealed class VaporTrailRendererSimRef : MonoBehaviour
	{
	}
}
