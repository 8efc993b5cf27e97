/// <summary>
/// Reports in-game stats. The three objective stats (destroyed protonium cubes, equaliser
/// destroyed, capture point) are folded into one BattleArenaObjectives stat, with a running total
/// kept per prize key. That total is passed to the base class as both bar values, and only the
/// UI-bar increment is summed. All other stats pass through unchanged. Example: UI increments of 2
/// then 3 for one prize report 2, then 5.
/// </summary>
internal sealed class BattleArenaStatsEngine : ArenaBuildStateBase {
	private System.Collections.Generic.Dictionary<int, uint> objectiveTotals = new System.Collections.Generic.Dictionary<int, uint>();
	public BattleArenaStatsEngine() {
	}
	protected override void OnBuild() {
		Builder.Build(StringLookup.Lookup(1458815895));
	}
	public override void UpdateStat(int prize, InGameStatId stat, uint updatedValueInServiceLayerBar, uint updatedValueInUIBar, bool showPopup = false) {
		switch (stat) {
			case (InGameStatId.DestroyedProtoniumCubes):
			case (InGameStatId.EqualiserDestroyedBattleArenaMode):
			case (InGameStatId.CapturePointBattleArenaMode):
				stat = InGameStatId.BattleArenaObjectives;
				if (!objectiveTotals.ContainsKey(prize)) {
					objectiveTotals.Add(prize, 0u);
				}
				objectiveTotals[prize] += updatedValueInUIBar;
				uint total = objectiveTotals[prize];
				base.UpdateStat(prize, stat, total, total, showPopup);
				break;
			default:
				base.UpdateStat(prize, stat, updatedValueInServiceLayerBar, updatedValueInUIBar, showPopup);
				break;
		}
	}
}
