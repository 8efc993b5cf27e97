using Mothership;

/// <summary>
/// Presenter of the clan screen's section of the player's own clan. The clan screen factory
/// registers it for framework destruction; it holds nothing that must be released then.
/// </summary>
internal sealed class YourClanPresenter : ClanSectionPresenter, Svelto.Context.IWaitForFrameworkDestruction
{
	public override ClanSectionType SectionType()
	{
		return ClanSectionType.YourClan;
	}

	public void OnFrameworkDestroyed()
	{
	}
}
