namespace SocialServiceLayer
{
    /// <summary>
    /// Clan membership kinds: Open, the default zero value, or Closed.
    /// </summary>
    public enum ClanType
    {
        Open = 0,
        Closed = 1
    }
}
