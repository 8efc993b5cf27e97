using UnityEngine;

namespace Simulation.RenderingLimits
{
	/// <summary>
	/// The league badge of a cube in the simulation; the machine's builder counts these with the
	/// trails against the limit drawn and removes those past it.
	/// </summary>
	internal sealed class LeagueBadgeSimRef : MonoBehaviour
	{
	}
}
