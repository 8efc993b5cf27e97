using Svelto.ECS;
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Whether a machine can be seen and targeted, which its cloak turns off, with an event when
	/// that changes and one when the cloak is activated. A machine starts visible. It holds the
	/// cloak's state too: the power drain while cloaked and its events, the fade times to invisible
	/// and back (first and second control), and whether the machine is spotted, with the time the
	/// spotting engine last checked it.
	/// </summary>
	internal sealed class MachineInvisibilityMonoBehaviour : MonoBehaviour, CloakEquipEvent, IHealthState, IDualFloatControl, WeaponData
	{
		private bool visible = true;

		private Dispatcher<CloakEquipEvent, int> enabledChanged;

		private Dispatcher<CloakEquipEvent, int> activated;

		public bool IsEnabled()
		{
			return visible;
		}

		public void SetEnabled(bool enabled)
		{
			visible = enabled;
		}

		public Dispatcher<CloakEquipEvent, int> EnabledChanged()
		{
			if (enabledChanged == null)
			{
				enabledChanged = new Dispatcher<CloakEquipEvent, int>(this);
			}
			return enabledChanged;
		}

		public Dispatcher<CloakEquipEvent, int> Activated()
		{
			if (activated == null)
			{
				activated = new Dispatcher<CloakEquipEvent, int>(this);
			}
			return activated;
		}

		private Dispatcher<IHealthState, int> healthObserver, depleted;

		private Dispatcher<IHealthState, ValueSnapshot> drain;

		private float drainRate, toInvisible, toVisible, lastCheckTime;

		private bool draining;

		private DispatchOnChange<bool> spotted;

		public Dispatcher<IHealthState, int> GetHealthObserver() { return healthObserver ?? (healthObserver = new Dispatcher<IHealthState, int>(this)); }
		public Dispatcher<IHealthState, int> GetDepletedObservable() { return depleted ?? (depleted = new Dispatcher<IHealthState, int>(this)); }
		public Dispatcher<IHealthState, ValueSnapshot> GetDrainObservable() { return drain ?? (drain = new Dispatcher<IHealthState, ValueSnapshot>(this)); }
		public float GetDrainRate() { return drainRate; }
		public void SetDrainRate(float value) { drainRate = value; }
		public bool IsDraining() { return draining; }
		public void SetDraining(bool value) { draining = value; }
		public float GetFirstControl() { return toInvisible; }
		public void SetFirstControl(float value) { toInvisible = value; }
		public float GetSecondControl() { return toVisible; }
		public void SetSecondControl(float value) { toVisible = value; }
		public DispatchOnChange<bool> GetIsSpotted() { return spotted ?? (spotted = new DispatchOnChange<bool>(GetComponent<Hardware.MachineOwnerMonoBehaviour>().GetMachineId())); }
		public float GetLastCheckTime() { return lastCheckTime; }
		public void SetLastCheckTime(float time) { lastCheckTime = time; }
	}
}
