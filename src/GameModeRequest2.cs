using Svelto.ServiceLayer;

/// <summary>
/// Fetches the settings of the game room; answers with the result code and the settings.
/// </summary>
internal interface GameModeRequest2 : IServiceRequest, IAnswerOnComplete<ItemSlot>
{
	/// <summary>
	/// Drops the cached answer, so the next request asks the server again.
	/// </summary>
	void ClearCache();
}
