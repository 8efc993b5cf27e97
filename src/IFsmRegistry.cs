using PlayMaker;

/// <summary>
/// Holds the state machines of the screen and sends them events and values.
/// </summary>
internal interface IFsmRegistry
{
	void AddFsm(PlayMakerFSM fsm, PlayMakerFSMConfig config);
	void RemoveFsm(PlayMakerFSM fsm);
	void BroadcastEvent(InputEventKind kind, string eventName);
	void SetFsmBool(string variableName, bool value);
}
