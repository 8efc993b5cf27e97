/*
 * Stores a total health value and a per-key int dictionary behind explicit interface members; the
 * dictionary is created once and never replaced.
 */
using System.Collections.Generic;
using Simulation.SinglePlayer;

internal sealed class AssistBonusComponent : IAssistBonusComponent
{
	int IAssistBonusComponent.myTotalHealth
	{
		get
		{
			return this.myTotalHealth;
		}
		set
		{
			this.myTotalHealth = value;
		}
	}

	Dictionary<int, int> IAssistBonusComponent.cachedData
	{
		get
		{
			return this.cachedData;
		}
	}

	private int myTotalHealth;

	private Dictionary<int, int> cachedData = new Dictionary<int, int>();
}
