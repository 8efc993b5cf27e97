/// <summary>
/// The brawl's auto-regen health settings: the standard request, sent with the brawl's operation
/// code.
/// </summary>
internal sealed class BrawlAutoRegenHealthSettingsRequest : AutoRegenHealthSettingsRequest
{
    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetBrawlAutoRegenHealthSettings;
    }
}
