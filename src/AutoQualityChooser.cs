using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the graphics quality from the levels the server allows: levels of zero and above may be
/// chosen, and the highest of them is applied; with none the current quality stays.
/// </summary>
internal sealed class AutoQualityChooser
{
	internal struct QualityLevelData
	{
		public int level;
		public float levelMults;
	}

	public void CalculateQualityLevels(List<QualityLevelData> positiveLevels, List<QualityLevelData> negativeLevels)
	{
		int best = -1;
		for (int i = 0; i < positiveLevels.Count; i++)
		{
			if (positiveLevels[i].level > best)
				best = positiveLevels[i].level;
		}
		if (best >= 0)
			QualitySettings.SetQualityLevel(best);
	}
}
