/*
 * Holds the maps each game mode allows, plus a lookup of strings keyed by map name.
 */
using System.Collections.Generic;

namespace Services.Web
{
    public class CustomGamesAllowedMapsData
    {
        public readonly Dictionary<GameModeType, List<string>> AllowedMaps;
        public readonly Dictionary<string, string> MapNameStrings;

        /// <summary>
        /// Both dictionaries are copied, so later edits to the caller's dictionaries don't show
        /// here. The List values are still shared. A null argument throws.
        /// </summary>
        public CustomGamesAllowedMapsData(Dictionary<GameModeType, List<string>> allowedMaps, Dictionary<string, string> mapNameStrings)
        {
            AllowedMaps = new Dictionary<GameModeType, List<string>>(allowedMaps);
            MapNameStrings = new Dictionary<string, string>(mapNameStrings);
        }
     }
}
