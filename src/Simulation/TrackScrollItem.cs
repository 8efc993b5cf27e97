using System;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A track's scrolling texture, set on its prefab: the track's radius (auee), the scroll scale
	/// and how many frames of rpm are averaged; it keeps the rpm samples (aueh) and the texture
	/// offset reached so far (auef) of its renderer (aueg).
	/// </summary>
	[Serializable]
	internal sealed class TrackScrollItem
	{
		public float auee = 0.5f;
		public float scrollScale = 1f;
		public int numberFramesToAvg;
		public Renderer aueg;
		public float auef;
		public Queue<float> aueh = new Queue<float>();
	}
}
