/// <summary>
/// Result of a promotion request: a result code and a message string.
/// </summary>
internal struct PromotionResponse
{
	public PromotionResultCode ResultCode;
	public string ResultMessage;
}
