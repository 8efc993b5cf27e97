// The engine's stand-in: WheelCollider, which keeps its settings and finds its ground by a ray against the colliders' world bounds; collisions and joints, which hold their values.
namespace UnityEngine
{
	public sealed class WheelCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.3f;
		public JointSpring suspensionSpring { get; set; } = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
		public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };
		public float mass { get; set; } = 20f;
		public float wheelDampingRate { get; set; } = 0.25f;
		public float forceAppPointDistance { get; set; }
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public float rpm { get; internal set; }
		public bool isGrounded { get { return GetGroundHit(out WheelHit hit); } }

		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); }
		internal override int Shape() { return center.GetHashCode() * 31 + radius.GetHashCode(); }

		// As the engine's, the ground that the last physics step found (Physics.Grip finds it; the
		// fixed updates before a step see the step before).
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = _hit;
			return _hitStep >= EngineHost.fixedStep - 1 ? _grounded : Ground(out hit);
		}
		int _hitStep = -1;
		bool _grounded;
		WheelHit _hit;

		internal bool Ground(out WheelHit hit)
		{
			_hitStep = EngineHost.fixedStep;
			_grounded = Find(out hit);
			_hit = hit;
			return _grounded;
		}

		bool Find(out WheelHit hit)
		{
			hit = new WheelHit();
			Vector3 down = -transform.up;
			Ray ray = new Ray(transform.TransformPoint(center), down);
			float reach = suspensionDistance + radius;
			Rigidbody own = attachedRigidbody;
			RaycastHit best = new RaycastHit();
			bool found = false;
			foreach (RaycastHit candidate in Physics.RaycastAll(ray, reach))
				if (candidate.collider != this && (own == null || candidate.collider.attachedRigidbody != own) && (!found || candidate.distance < best.distance))
				{
					best = candidate;
					found = true;
				}
			if (!found)
				return false;
			// The hit's force here is only the spring rate times the compression, with no damper
			// term, and the slips and forward and sideways directions stay zero; Unity's wheel
			// works all of these out from its suspension and tire model.
			hit = new WheelHit { point = best.point, normal = best.normal, collider = best.collider, force = suspensionSpring.spring * (reach - best.distance) };
			return true;
		}
	}

	public struct WheelHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 forwardDir { get; set; }
		public Vector3 sidewaysDir { get; set; }
		public float force { get; set; }
		public float forwardSlip { get; set; }
		public float sidewaysSlip { get; set; }
	}

	public struct WheelFrictionCurve
	{
		public float stiffness { get; set; }
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class Joint : Component
	{
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public sealed class Event
	{
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
	}
}
