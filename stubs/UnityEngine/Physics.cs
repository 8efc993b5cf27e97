// The engine's stand-in: Physics, stepping the rigidbodies and answering queries against the colliders' world bounds.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static void Step(float dt)
		{
		}
	}
}
