/// <summary>
/// Who a machine belongs to: its player and target ids, whether it is the local player's or an
/// AI bot's, and which game mode's entity it is.
/// </summary>
internal interface BodyData
{
	int GetPlayerId();
	bool IsLocalPlayer();
	void SetIsLocalTarget(bool isLocal);
	void SetTargetId(int targetId);
	int GetTargetId();
	bool IsAiBot();
	bool IsAlly();
	bool ArqueEntity();
	bool BattleRoyaleEntity();
}
