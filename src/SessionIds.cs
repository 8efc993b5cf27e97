/// <summary>
/// The robots that the player has uploaded to the shop, and how many the player may upload.
/// </summary>
internal sealed class SessionIds
{
	private readonly uint uploadedCount;
	private readonly uint uploadLimit;

	public SessionIds(uint uploadedCount, uint uploadLimit)
	{
		this.uploadedCount = uploadedCount;
		this.uploadLimit = uploadLimit;
	}

	public uint GetUploadedCount()
	{
		return uploadedCount;
	}

	public uint GetUploadLimit()
	{
		return uploadLimit;
	}
}
