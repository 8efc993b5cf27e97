// The engine's stand-in: Rigidbody, keeping mass, velocities and the forces added, integrated once a fixed step; the colliders, measured by their world bounds.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 _force;
		Vector3 _torque;
		const float maxAngularVelocity = 7f;

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		/// <summary>
		/// Stays one on every axis unless set; Unity works the tensor out from the attached
		/// colliders until it is set.
		/// </summary>
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
		// Until it is set, the middle of the body's colliders, as the engine works it out from them.
		Vector3? _centerOfMass;
		public Vector3 centerOfMass
		{
			get
			{
				if (_centerOfMass != null)
					return _centerOfMass.Value;
				// The middle is a plain mean of the non-trigger colliders' bounds centres; Unity
				// weights each collider by its mass instead.
				Vector3 sum = Vector3.zero;
				int count = 0;
				foreach (Collider collider in GetComponentsInChildren<Collider>())
					if (!collider.isTrigger && collider.attachedRigidbody == this)
					{
						sum += collider.bounds.center;
						count++;
					}
				return count == 0 ? Vector3.zero : transform.InverseTransformPoint(sum / count);
			}
			set { _centerOfMass = value; }
		}
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		/// <summary>
		/// This setter and the rotation setter below move the transform at once; in Unity, setting
		/// Rigidbody.position or calling MovePosition moves the transform only after the next
		/// physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: _force += force; break;
				case ForceMode.Acceleration: _force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		/// <summary>
		/// Torque is divided by the tensor axis by axis in world space, here and in Integrate,
		/// leaving out inertiaTensorRotation and the body's rotation, which Unity applies.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			Vector3 inertia = inertiaTensor;
			Vector3 perInertia = new Vector3(torque.x / inertia.x, torque.y / inertia.y, torque.z / inertia.z);
			switch (mode)
			{
				case ForceMode.Force: _torque += torque; break;
				case ForceMode.Acceleration: _torque += Vector3.Scale(torque, inertia); break;
				case ForceMode.Impulse: angularVelocity += perInertia; break;
				case ForceMode.VelocityChange: angularVelocity += torque; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				_force = _torque = Vector3.zero;
				return;
			}
			Vector3 v = velocity + _force / mass * dt;
			if (useGravity)
				v += Physics.gravity * dt;
			v *= 1f / (1f + drag * dt);
			Vector3 inertia = inertiaTensor;
			Vector3 w = angularVelocity + new Vector3(_torque.x / inertia.x, _torque.y / inertia.y, _torque.z / inertia.z) * dt;
			w *= 1f / (1f + angularDrag * dt);
			if (w.magnitude > maxAngularVelocity)
				w = w.normalized * maxAngularVelocity;
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			velocity = v;
			angularVelocity = w;
			_force = _torque = Vector3.zero;
			transform.position += v * dt;
			if (w.sqrMagnitude > 0f)
			{
				// The body turns about its centre of mass, not its transform's origin.
				Vector3 centre = worldCenterOfMass;
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
				transform.position += centre - worldCenterOfMass;
			}
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous,
		ContinuousDynamic
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		/// <summary>
		/// Returns the shared material itself, making one only when none is set; Unity's material
		/// getter gives this collider its own copy.
		/// </summary>
		public PhysicMaterial material { get { return sharedMaterial ?? (sharedMaterial = new PhysicMaterial()); } set { sharedMaterial = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds
		{
			get
			{
				// Measured again only when its shape or a transform from it up to the root changed.
				long stamp = Shape();
				for (Transform t = transform; t != null; t = t.parent)
					stamp = stamp * 1000003L + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(t) * 31L + t.version;
				if (stamp != _stamp)
				{
					_bounds = WorldBounds();
					_stamp = stamp;
				}
				return _bounds;
			}
		}
		Bounds _bounds;
		long _stamp = long.MinValue;

		internal virtual Bounds WorldBounds() { return Box(Vector3.zero, Vector3.one); }
		internal virtual int Shape() { return 0; }

		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
			return b;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Physics.Hit(this, ray, maxDistance, out hitInfo); }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size); }
		internal override int Shape() { return center.GetHashCode() * 31 + size.GetHashCode(); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
		}
		internal override int Shape() { return center.GetHashCode() * 31 + radius.GetHashCode(); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Bounds WorldBounds()
		{
			Vector3 size = Vector3.one * radius * 2f;
			size[direction] = Math.Max(height, radius * 2f);
			return Box(center, size);
		}
		internal override int Shape() { return (center.GetHashCode() * 31 + radius.GetHashCode()) * 31 + height.GetHashCode() * 3 + direction; }
	}

	public class PhysicMaterial : Object
	{
	}
}
