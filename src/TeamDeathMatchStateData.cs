using System.Collections.Generic;
using System.IO;

/// <summary>
/// The server's team deathmatch state: kills per team and whether the next kill wins. On the wire:
/// the number of teams, then each team's id and kills as ints, then the flag.
/// </summary>
internal sealed class TeamDeathMatchStateData : MessageBase
{
    public Dictionary<int, int> teamKills = new Dictionary<int, int>();
    public bool nextTeamWins;

    public TeamDeathMatchStateData(byte[] data) : base(data)
    {
    }

    public TeamDeathMatchStateData(Dictionary<int, int> teamKills, bool nextTeamWins)
    {
        this.teamKills = teamKills;
        this.nextTeamWins = nextTeamWins;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(teamKills.Count);
                foreach (KeyValuePair<int, int> team in teamKills)
                {
                    writer.Write(team.Key);
                    writer.Write(team.Value);
                }
                writer.Write(nextTeamWins);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        teamKills = new Dictionary<int, int>();
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int team = reader.ReadInt32();
                    teamKills[team] = reader.ReadInt32();
                }
                nextTeamWins = reader.ReadBoolean();
            }
        }
    }
}
