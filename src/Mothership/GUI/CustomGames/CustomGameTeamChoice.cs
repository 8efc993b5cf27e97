/*
 * Team choice in a custom game; NotSet is 2, not default.
 */
namespace Mothership.GUI.CustomGames
{
    public enum CustomGameTeamChoice
    {
        TeamA,
        TeamB,
        NotSet
    }
}
