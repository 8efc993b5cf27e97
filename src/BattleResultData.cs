/// <summary>
/// A friend's new avatar: the friend's name, which is also the name of the avatar image, and the
/// avatar settings.
/// </summary>
internal sealed class BattleResultData
{
	public readonly string ImageName;
	public readonly FlagCountMessage ResultInfo;

	public BattleResultData(string imageName, FlagCountMessage resultInfo)
	{
		ImageName = imageName;
		ResultInfo = resultInfo;
	}
}
