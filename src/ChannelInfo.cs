/// <summary>
/// Plain holder that groups a channel's index and title with its service, owner map and config; the
/// constructor copies the five arguments into public fields.
/// </summary>
internal sealed class ChannelInfo
{
    public int Index;
    public string Title;
    public AiTeamService Service;
    public WeaponTargetMap Owner;
    public TargetIdIndex Config;

    public ChannelInfo(int index, string title, AiTeamService service, WeaponTargetMap owner, TargetIdIndex config)
    {
        this.Index = index;
        this.Title = title;
        this.Service = service;
        this.Owner = owner;
        this.Config = config;
    }
}
