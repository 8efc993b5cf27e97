using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The input of a machine as the engines read it: the input it comes from, the fire values, the
	/// movement as digital (-1, 0 or 1) and analog axes, and the events of a fire or zoom press.
	/// </summary>
	internal sealed class MachineInputMonoBehaviour : MonoBehaviour, AnalogInputSource
	{
		private Dispatcher<AnalogInputSource, int> firePressedDispatcher;

		private readonly Dispatcher<int> zoomPressedDispatcher = new Dispatcher<int>();

		public MachineInputData machineInput { get; set; }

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
	}
}
