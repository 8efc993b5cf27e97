namespace Achievements
{
	//constants used in checking achievements.
	public static class AchievementConsts
	{
		public const float MAX_DECLOAK_TIME_SECS = 2.0f; //time after decloaking how long the cloak sends taking damage
		public const float LAPSED_SECS_INVALIDATE_HEALING = 1.5f; // time where whe taking damage from a non Tesla weapon invalidates healing
		/// <summary>
		/// Both heal bounds are int percentages on a 0 to 100 scale. With 20 and 100 they sit 80
		/// points apart.
		/// </summary>
		public const int START_HEAL_PERCENT = 20;//the amount of health lost before a heal to kill with tesla will be accepted
		public const int END_HEAL_PERCENT = 100; //the amount of health that must be achieved by healing to achieve the acheivement
		/// <summary>
		/// An int upper bound on mastery level, with 10 as the top value.
		/// </summary>
		public const int MAX_MASTERY = 10;
	}

	public interface IAchievementManager
	{
		void CompletedTutorial();
		void CompletedRankedBattle();
		void CompletedBattleWithFullParty();
		void CompletedHealFrom20To100();
		void CompletedKillWithTeslaAfterDecloaked();
		void CapturedPoint();
		/// <summary>
		/// Callers that omit machineId pass 1.
		/// </summary>
		void ActivatedModule(ItemCategory itemCategory, int machineId = 1);
		void MadeAKill(ItemCategory itemCategory);
		void CompletedBattle(ItemCategory itemCategory);
		void ReachedLeague(uint league);
		void ReachedMastery10OnCRFBot();
		void EarnRobitsFromCRF(int amount);

	}
}
