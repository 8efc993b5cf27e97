namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// The season XP of the player's last battle as the social server reports it: the XP before
    /// and after, each part of the XP award, the clan's totals and the brawl multiplier.
    /// </summary>
    internal sealed class GetNewPreviousBattleRequestData
    {
        public readonly int newSeasonXP;
        public readonly int oldSeasonXP;
        public readonly int xpAwardBase;
        public readonly int xpAwardPremiumPart;
        public readonly int xpAwardPartyPart;
        public readonly int xpAwardLeaguePart;
        public readonly int xpAwardMasteryPart;
        public readonly int robitsTotal;
        public readonly int averageSeasonXPForEveryone;
        public readonly int ClanTotalXP;
        public readonly float xpMultiplierForBrawl;

        public GetNewPreviousBattleRequestData(int newSeasonXP, int oldSeasonXP, int xpAwardBase, int xpAwardPremiumPart, int xpAwardPartyPart, int xpAwardLeaguePart, int xpAwardMasteryPart, int robitsTotal, int averageSeasonXPForEveryone, int clanTotalXP, float xpMultiplierForBrawl)
        {
            this.newSeasonXP = newSeasonXP;
            this.oldSeasonXP = oldSeasonXP;
            this.xpAwardBase = xpAwardBase;
            this.xpAwardPremiumPart = xpAwardPremiumPart;
            this.xpAwardPartyPart = xpAwardPartyPart;
            this.xpAwardLeaguePart = xpAwardLeaguePart;
            this.xpAwardMasteryPart = xpAwardMasteryPart;
            this.robitsTotal = robitsTotal;
            this.averageSeasonXPForEveryone = averageSeasonXPForEveryone;
            ClanTotalXP = clanTotalXP;
            this.xpMultiplierForBrawl = xpMultiplierForBrawl;
        }
    }
}
