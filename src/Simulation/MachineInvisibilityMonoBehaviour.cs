using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Whether a machine can be seen and targeted, which its cloak turns off, with an event when
	/// that changes and one when the cloak is activated. A machine starts visible.
	/// </summary>
	internal sealed class MachineInvisibilityMonoBehaviour : MonoBehaviour, CloakEquipEvent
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
	}
}
