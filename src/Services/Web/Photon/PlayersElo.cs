/*
 * Holds ranked and casual Elo ratings keyed by string. The dictionaries are stored by reference,
 * so changes the caller makes show through.
 */
using System.Collections.Generic;

namespace Services.Web.Photon
{
    public class PlayersElo
    {
        public Dictionary<string, double> Ranked { get; private set; }

        public Dictionary<string, double> Casual { get; private set; }

        public PlayersElo(Dictionary<string, double> rankedElo, Dictionary<string, double> casualElo)
        {
            Ranked = rankedElo;
            Casual = casualElo;
        }
    }
}
