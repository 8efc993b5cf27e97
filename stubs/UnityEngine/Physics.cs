// The engine's stand-in: Physics, stepping the rigidbodies once a fixed step (each resting on the colliders that have no body) and answering queries against the colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = -5;
		const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static void Step(float dt)
		{
			List<Bounds> statics = new List<Bounds>();
			foreach (Collider c in Colliders(AllLayers, QueryTriggerInteraction.UseGlobal))
				if (!c.isTrigger && c.attachedRigidbody == null)
					statics.Add(c.bounds);
			foreach (Object o in EngineHost.LiveObjects(typeof(Rigidbody)))
			{
				((Rigidbody)o).Integrate(dt);
				if (!((Rigidbody)o).isKinematic)
					Grip((Rigidbody)o, dt);
				if (!((Rigidbody)o).isKinematic && ((Rigidbody)o).detectCollisions)
					Rest((Rigidbody)o, statics);
			}
		}

		// A wheel on the ground holds its body against sliding across it: the body's speed across
		// each grounded wheel (the wheel's side, turned by its steering angle) is taken away, a
		// share a grounded wheel, as far as the wheel's sideways grip allows (at most what a grip of
		// one g takes in the step: faster, the body slides); it is taken at the
		// height of the body's centre of mass, which turns the body about the ground's normal
		// alone (the stand-in has no suspension to hold it against rolling over).
		static void Grip(Rigidbody body, float dt)
		{
			List<WheelCollider> grounded = new List<WheelCollider>();
			List<WheelHit> hits = new List<WheelHit>();
			WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>();
			foreach (WheelCollider wheel in wheels)
				if (wheel.enabled && wheel.attachedRigidbody == body && wheel.Ground(out WheelHit hit))
				{
					grounded.Add(wheel);
					hits.Add(hit);
				}
			for (int i = 0; i < grounded.Count; i++)
			{
				WheelCollider wheel = grounded[i];
				Vector3 centre = hits[i].point + hits[i].normal * Vector3.Dot(body.worldCenterOfMass - hits[i].point, hits[i].normal);
				Vector3 side = Quaternion.AngleAxis(wheel.steerAngle, hits[i].normal) * wheel.transform.right;
				side = (side - hits[i].normal * Vector3.Dot(side, hits[i].normal)).normalized;
				Vector3 pointVelocity = body.velocity + Vector3.Cross(body.angularVelocity, centre - body.worldCenterOfMass);
				float grip = Mathf.Clamp01(wheel.sidewaysFriction.stiffness) * body.mass / grounded.Count;
				float slip = Mathf.Clamp(Vector3.Dot(pointVelocity, side), -gravity.magnitude * dt, gravity.magnitude * dt);
				body.AddForceAtPosition(-side * slip * grip, centre, ForceMode.Impulse);
			}
			// Standing on more than half its wheels, the body is held level on them, as their
			// suspension would hold it: it turns about the ground's normal alone, its up that normal.
			if (grounded.Count * 2 > wheels.Length)
			{
				Vector3 normal = Vector3.zero;
				foreach (WheelHit hit in hits)
					normal += hit.normal;
				normal.Normalize();
				body.angularVelocity = normal * Vector3.Dot(body.angularVelocity, normal);
				Vector3 centre = body.worldCenterOfMass;
				body.transform.rotation = Quaternion.FromToRotation(body.transform.up, normal) * body.transform.rotation;
				body.transform.position += centre - body.worldCenterOfMass;
			}
		}

		// The least collision response: each collider of a body that overlaps a static collider
		// moves the body out along the axis of least overlap, and the body's velocity into it stops.
		// A wheel collider touches the ground through its suspension's ray alone. Only the static
		// colliders that touch the body's colliders taken together are tried, after a push those
		// that touch them where they were pushed to.
		static void Rest(Rigidbody body, List<Bounds> statics)
		{
			List<Collider> colliders = new List<Collider>();
			Bounds whole = new Bounds();
			foreach (Collider own in body.GetComponentsInChildren<Collider>())
				if (!own.isTrigger && own.enabled && !(own is WheelCollider) && own.attachedRigidbody == body)
				{
					if (colliders.Count == 0)
						whole = own.bounds;
					else
						whole.Encapsulate(own.bounds);
					colliders.Add(own);
				}
			List<int> near = Near(statics, whole, 0);
			bool pushed = false;
			foreach (Collider own in colliders)
			{
				if (pushed)
					near = Near(statics, whole, 0);
				pushed = false;
				Bounds a = own.bounds;
				for (int k = 0; k < near.Count; k++)
				{
					Bounds b = statics[near[k]];
					int axis = -1;
					float push = float.MaxValue;
					for (int i = 0; i < 3; i++)
					{
						float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
						if (up <= 0f || down <= 0f)
						{
							axis = -1;
							break;
						}
						if (Math.Min(up, down) < Math.Abs(push))
						{
							push = up < down ? up : -down;
							axis = i;
						}
					}
					if (axis < 0)
						continue;
					Vector3 move = Vector3.zero, velocity = body.velocity;
					move[axis] = push;
					body.transform.position += move;
					a.center += move;
					whole.center += move;
					if (velocity[axis] * push < 0f)
					{
						velocity[axis] = 0f;
						body.velocity = velocity;
					}
					near = Near(statics, whole, near[k] + 1);
					k = -1;
					pushed = true;
				}
			}
		}

		// The indices from the one given of the bounds that touch the bounds given (a little grown).
		static List<int> Near(List<Bounds> statics, Bounds whole, int from)
		{
			List<int> near = new List<int>();
			whole.Expand(0.01f);
			for (int i = from; i < statics.Count; i++)
			{
				Vector3 min = statics[i].min, max = statics[i].max;
				if (min.x <= whole.max.x && max.x >= whole.min.x && min.y <= whole.max.y && max.y >= whole.min.y && min.z <= whole.max.z && max.z >= whole.min.z)
					near.Add(i);
			}
			return near;
		}

		static List<Collider> all = new List<Collider>();
		static int allAt = -1;

		// The live colliders in the order of EngineHost.LiveObjects; the list of all of them is
		// taken again only once an object or a component came or went.
		static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
		{
			if (allAt != EngineHost.changes)
			{
				List<Collider> found = new List<Collider>();
				foreach (GameObject go in EngineHost.gameObjects)
					foreach (Component c in go.components)
						if (c is Collider)
							found.Add((Collider)c);
				all = found;
				allAt = EngineHost.changes;
			}
			bool withTriggers = triggers != QueryTriggerInteraction.Ignore;
			foreach (Collider c in all)
				if (!c.destroyed && !c.gameObject.destroyed && c.gameObject.activeInHierarchy && c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && (withTriggers || !c.isTrigger))
					yield return c;
		}

		internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
				if (near > tmin)
				{
					tmin = near;
					axis = i;
					sign = d[i] > 0f ? -1f : 1f;
				}
				tmax = Math.Min(tmax, far);
				if (tmin > tmax)
					return false;
			}
			if (axis < 0)
				return false;
			Vector3 normal = Vector3.zero;
			normal[axis] = sign;
			hit = new RaycastHit { point = ray.GetPoint(tmin), normal = normal, distance = tmin, collider = c };
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
				if (Hit(c, ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray, out RaycastHit hit, maxDistance, layerMask, queryTriggerInteraction);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask, queryTriggerInteraction);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return Linecast(start, end, out RaycastHit hit, layerMask);
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask, QueryTriggerInteraction.UseGlobal))
				if (Hit(c, ray, maxDistance, out RaycastHit hit))
					hits.Add(hit);
			return hits.ToArray();
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Colliders(layerMask, QueryTriggerInteraction.UseGlobal))
			{
				Bounds grown = c.bounds;
				grown.Expand(radius * 2f);
				if (Hit(new BoundsCollider(grown, c), ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
				{
					hit.collider = c;
					hit.point -= hit.normal * radius;
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
				if (c.bounds.SqrDistance(position) <= radius * radius)
					found.Add(c);
			return found.ToArray();
		}
		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Collider[] found = OverlapSphere(position, radius, layerMask, queryTriggerInteraction);
			int n = Math.Min(found.Length, results.Length);
			Array.Copy(found, results, n);
			return n;
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
		}

		sealed class BoundsCollider : Collider
		{
			readonly Bounds _bounds;
			public BoundsCollider(Bounds bounds, Collider of) { _bounds = bounds; }
			internal override Bounds WorldBounds() { return _bounds; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}

	public struct LayerMask
	{
		static readonly string[] _names = new string[32];
		int _mask;

		static LayerMask()
		{
			_names[0] = "Default";
			_names[1] = "TransparentFX";
			_names[2] = "Ignore Raycast";
			_names[4] = "Water";
			_names[5] = "UI";
		}

		public int value { get { return _mask; } set { _mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { _mask = intVal }; }

		public static int NameToLayer(string layerName)
		{
			lock (_names)
			{
				int free = -1;
				for (int i = 0; i < 32; i++)
				{
					if (_names[i] == layerName)
						return i;
					if (free < 0 && i >= 8 && _names[i] == null)
						free = i;
				}
				if (free >= 0)
					_names[free] = layerName;
				return free;
			}
		}
	}
}
