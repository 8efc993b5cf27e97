/*
 * Holds a brawl's lock flag, version and number. It is built either directly through the
 * constructor or from a Photon Hashtable by Deserialise.
 */
using System;
using ExitGames.Client.Photon;

namespace Services
{
    public class BrawlClientParameters
    {
        public readonly bool IsLocked;
        public readonly int VersionNumber;
        public readonly int BrawlNumber;

        public BrawlClientParameters(bool isLocked, int version, int brawlNumber)
        {
            IsLocked = isLocked;
            VersionNumber = version;
            BrawlNumber = brawlNumber;
        }

        /// <summary>
        /// Convert accepts any convertible numeric or boolean type, and a null value becomes false
        /// or 0 instead of throwing. A string value must parse, or Convert throws.
        /// </summary>
        public static BrawlClientParameters Deserialise(Hashtable data)
        {
            bool isLocked = Convert.ToBoolean(data["v216"]);
            int version = Convert.ToInt32(data["v217"]);
            int brawlNumber = Convert.ToInt32(data["v218"]);

            return new BrawlClientParameters(isLocked, version, brawlNumber);
        }
    }
}
