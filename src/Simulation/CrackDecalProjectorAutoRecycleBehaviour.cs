using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A crack decal on the ground, which goes back to its pool by itself once it has been shown for
	/// its duration.
	/// </summary>
	internal sealed class CrackDecalProjectorAutoRecycleBehaviour : MonoBehaviour
	{
		private float duration;
		private float timeShown;

		[Inject]
		internal CrackDecalPool2 Pool { private get; set; }

		public void SetBaseDuration(float seconds)
		{
			duration = seconds;
			timeShown = 0f;
		}

		void Update()
		{
			timeShown += UnityEngine.Time.deltaTime;
			if (timeShown >= duration)
			{
				Pool.Recycle(this, gameObject.name);
			}
		}
	}
}
