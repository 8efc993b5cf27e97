using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The input of a machine as the engines read it: the input it comes from, the fire values, the
	/// movement as digital (-1, 0 or 1) and analog axes, and the events of a fire or zoom press.
	/// As the machine's shooting input it holds whether it aims and what at: the target's ids, type,
	/// transform, point and colliders.
	/// </summary>
	internal sealed class MachineInputMonoBehaviour : MonoBehaviour, AnalogInputSource, AmmoContainer
	{
		private Dispatcher<AnalogInputSource, int> firePressedDispatcher;

		private readonly Dispatcher<int> zoomPressedDispatcher = new Dispatcher<int>();

		private MachineInputData input;

		/// <summary>
		/// Until it is set, the input of whoever drives the machine: the wrapper of the player's,
		/// the AI's or the remote player's input on the machine's body.
		/// </summary>
		public MachineInputData machineInput
		{
			get { return input ?? (input = GetComponentInChildren<MachineInputData>()); }
			set { input = value; }
		}

		public float fire1 { get; set; }

		public float fire2 { get; set; }

		public Vector4 digitalInput { get; set; }

		public Vector4 analogInput { get; set; }

		public Dispatcher<AnalogInputSource, int> firePressed
		{
			get
			{
				if (firePressedDispatcher == null)
				{
					firePressedDispatcher = new Dispatcher<AnalogInputSource, int>(this);
				}
				return firePressedDispatcher;
			}
		}

		public Dispatcher<int> zoomPressed
		{
			get { return zoomPressedDispatcher; }
		}

		private bool aiming;
		private int targetId, mappedId;
		private Hardware.Weapons.TargetType targetType;
		private Transform aimTransform;
		private Vector3 aimPoint;
		private readonly Svelto.DataStructures.FasterList<Collider> colliders = new Svelto.DataStructures.FasterList<Collider>();

		public bool IsAiming() { return aiming; }
		public void SetAiming(bool value) { aiming = value; }
		public int GetAmmoCount() { return targetId; }
		public void SetAmmoCount(int value) { targetId = value; }
		public int GetMaxAmmo() { return mappedId; }
		public void SetMaxAmmo(int value) { mappedId = value; }
		public Hardware.Weapons.TargetType GetTargetType() { return targetType; }
		public void SetTargetType(Hardware.Weapons.TargetType value) { targetType = value; }
		public Transform GetAimTransform() { return aimTransform; }
		public void SetAimTransform(Transform value) { aimTransform = value; }
		public Vector3 GetAimPoint() { return aimPoint; }
		public void SetAimPoint(Vector3 value) { aimPoint = value; }
		public Svelto.DataStructures.FasterList<Collider> GetColliders() { return colliders; }
	}
}
