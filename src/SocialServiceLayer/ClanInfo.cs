using ExitGames.Client.Photon;

namespace SocialServiceLayer
{
    /// <summary>
    /// A clan as the social server describes it: its name, description, type and number of members.
    /// The name cannot change; the description and type follow the server's updates.
    /// </summary>
    public sealed class ClanInfo
    {
        /// <summary>
        /// The keys of a clan's fields, in the server's responses and in the tables that list clans.
        /// </summary>
        public const byte NameKey = 31;
        public const byte DescriptionKey = 32;
        public const byte TypeKey = 34;
        public const byte SizeKey = 35;

        public readonly string ClanName;
        public string ClanDescription;
        public ClanType ClanType;
        public readonly int ClanSize;

        public ClanInfo(string clanName, string clanDescription, ClanType clanType, int clanSize)
        {
            ClanName = clanName;
            ClanDescription = clanDescription;
            ClanType = clanType;
            ClanSize = clanSize;
        }

        /// <summary>
        /// Every key is read with a direct cast, so a missing key or a value of the wrong type throws.
        /// </summary>
        public static ClanInfo FromHashtable(Hashtable table)
        {
            return new ClanInfo((string)table[NameKey], (string)table[DescriptionKey], (ClanType)table[TypeKey], (int)table[SizeKey]);
        }
    }
}
