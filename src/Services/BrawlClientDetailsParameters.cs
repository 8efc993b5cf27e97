/*
 * Builds a read-only snapshot of a brawl's display and rule settings from a Photon Hashtable. The
 * constructor is private, so Deserialise is the only way to get an instance. It reads each
 * property from a fixed short key with a direct cast and turns the mode string into a GameModeType
 * through ParseGameModeType. Setters are private, so values never change afterwards.
 */
using System;
using ExitGames.Client.Photon;

namespace Services
{
    // ReSharper disable ExpressionIsAlwaysNull
    public class BrawlClientDetailsParameters
    {
        public string BrawlDetailsTopImageName { get; private set; }
        public string BrawlDetailsImageOffName { get; private set; }
        
        public string BrawlDetailsImageName { get; private set; }
        public string OverlayImageName { get; private set; }

        public GameModeType GameMode { get; private set; }

        public string[] ExcludedCubesList { get; private set; }
        public string[] ExcludedCubeTypesList { get; private set; }

        public int MinCPU { get; private set; }
        public int MaxCPU { get; private set; }

        public float XpMultiplierForFirstPlay { get; private set; }
        public int BonusExtraCratesForFirstPlay { get; private set; }

        public string BrawlNameString { get; private set; }
        public string BrawlNameDesc { get; private set; }

        public string[] RuleStrings { get; private set; }
        public string[][] RuleParameters { get; private set; }

        private BrawlClientDetailsParameters()
        {
        }

        /// <summary>
        /// A direct cast needs the exact stored type: unboxing to int or float throws if the value
        /// arrived as another numeric type, and an array cast throws if the element type differs. A
        /// null string passes through unchanged.
        /// </summary>
        public static BrawlClientDetailsParameters Deserialise(Hashtable data)
        {
            BrawlClientDetailsParameters obj = new BrawlClientDetailsParameters();

            obj.BrawlDetailsImageOffName = (string)data["va"];
            obj.BrawlDetailsTopImageName = (string)data["v9"];
            obj.BrawlDetailsImageName = (string)data["vb"];
            obj.OverlayImageName = (string)data["v165"];

            // This throws if the mode string is null or names no GameModeType member, so a bad
            // mode makes the whole Deserialise call fail.
            obj.GameMode = ParseGameModeType((string)data["v152"]);

            obj.ExcludedCubesList = (string[])data["v138"];
            obj.ExcludedCubeTypesList = (string[])data["v156"];
            obj.MinCPU = (int)data["vi"];
            obj.MaxCPU = (int)data["v6"];

            obj.XpMultiplierForFirstPlay = (float)data["v160"];
            obj.BonusExtraCratesForFirstPlay = (int)data["v150"];

            obj.BrawlNameString = (string)data["v147"];
            obj.BrawlNameDesc = (string)data["v139"];
            obj.RuleStrings = (string[])data["v131"];
            obj.RuleParameters = (string[][])data["v127"];

            return obj;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here. It also accepts numeric text, so "7" parses to the
        /// value 7 even when no member has that value.
        /// </summary>
        private static GameModeType ParseGameModeType(string temp)
        {
            return (GameModeType) Enum.Parse(typeof (GameModeType), temp);
        }
    }
}
