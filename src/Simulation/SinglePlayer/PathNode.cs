using UnityEngine;

namespace Simulation.SinglePlayer
{
	/// <summary>
	/// A waypoint of the paths that AI bots follow in a map; a bot starts at one of them.
	/// </summary>
	public sealed class PathNode : MonoBehaviour
	{
	}
}
