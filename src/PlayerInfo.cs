/// <summary>
/// Plain holder of a player's Id and Name, with no logic.
/// </summary>
internal sealed class PlayerInfo
{
    public int Id;
    public string Name;
}
