using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// On the object that the cubes of the robot in the garage are parented under, so that the
	/// robot can be laid out by moving that one object.
	/// </summary>
	internal sealed class CubeLayoutAdjuster : MonoBehaviour
	{
	}
}
