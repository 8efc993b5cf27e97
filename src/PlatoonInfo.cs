/*
 * Immutable description of a platoon with its name, region and members. FromHashtable builds one
 * from a Photon Hashtable, turning each nested member table into a ClanMemberInfo.
 */
using ExitGames.Client.Photon;

internal sealed class PlatoonInfo
{
    public readonly string Name;
    public readonly ChannelType Region;
    public readonly ClanMemberInfo[] Members;

    public PlatoonInfo(string name, ChannelType region, ClanMemberInfo[] members)
    {
        Name = name;
        Region = region;
        Members = members;
    }

    public static PlatoonInfo FromHashtable(Hashtable data)
    {
        string name = (string)data[StringLookup.Lookup(1458747028)];
        Hashtable[] memberTables = (Hashtable[])data[StringLookup.Lookup(1458747014)];
        ChannelType region = (ChannelType)data[StringLookup.Lookup(1458747124)];
        // An empty member array yields a platoon with no members.
        ClanMemberInfo[] members = new ClanMemberInfo[memberTables.Length];

        for (int i = 0; i < memberTables.Length; i++)
        {
            Hashtable memberTable = memberTables[i];
            string memberName = (string)memberTable[StringLookup.Lookup(1458747110)];
            bool hasCustomAvatar = (bool)memberTable[StringLookup.Lookup(1458747091)];
            ItemSource source = (ItemSource)memberTable[StringLookup.Lookup(1458746937)];
            int avatarId = 0;
            byte[] avatarData = null;

            // A member with a custom avatar keeps its avatar bytes and id 0; otherwise the id is
            // read and the image data stays null. For example, a flag of false with id 7 gives
            // FlagCountMessage(false, 7) and ImageData(null, Png).
            if (hasCustomAvatar)
            {
                avatarData = (byte[])memberTable[StringLookup.Lookup(1458746933)];
            }
            else
            {
                avatarId = (int)memberTable[StringLookup.Lookup(1458746918)];
            }

            members[i] = new ClanMemberInfo(memberName, source, new FlagCountMessage(hasCustomAvatar, avatarId), new ImageData(avatarData, ImageFormats.Png));
        }

        return new PlatoonInfo(name, region, members);
    }
}
