namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// Byte-backed relation kinds: friend as 0, platoon member as 1.
    /// </summary>
    public enum SocialTypeCode : byte
    {
        Friend = 0,
        PlatoonMember = 1
    }
}
