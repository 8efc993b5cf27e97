/*
 * Sends a parameterless request with operation code 14, then decodes the byte array under response
 * key 10 into player records keyed by name. ReadPlayers reads a count followed by that many
 * records in a fixed field order. The record whose name matches the signed-in username gets its
 * clan and avatar from the injected parameters. Every other record gets no clan and an avatar
 * index computed from its name. Inject has to run before a response is parsed for those values to
 * be present.
 */
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using SinglePlayerServiceLayer;

sealed class LoadPlayersRequest : SinglePlayerEventRequest<Dictionary<string, PlayerRecord>>, SinglePlayerLoadRequest, IServiceRequest<SinglePlayerLoadTDMAIParameters>
{
    private SinglePlayerLoadTDMAIParameters parameters;

    public LoadPlayersRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458827902), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 14;
    }

    protected override OperationRequest BuildRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override Dictionary<string, PlayerRecord> ParseResponse(OperationResponse response)
    {
        byte[] data = (byte[])response.Parameters[(byte)10];
        List<PlayerRecord> players = ReadPlayers(data);
        Dictionary<string, PlayerRecord> playersByName = new Dictionary<string, PlayerRecord>();

        for (int i = 0; i < players.Count; i++)
        {
            // Dictionary.Add throws ArgumentException if two records share a name.
            playersByName.Add(players[i].Name, players[i]);
        }

        return playersByName;
    }

    private List<PlayerRecord> ReadPlayers(byte[] data)
    {
        List<PlayerRecord> players = new List<PlayerRecord>();

        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int playerCount = reader.ReadInt32();

            for (int i = 0; i < playerCount; i++)
            {
                // BinaryReader.ReadString expects a length prefix; reading past the end of the
                // data throws EndOfStreamException.
                string name = reader.ReadString();
                int playerLevel = reader.ReadInt32();
                string robotId = reader.ReadString();
                int robotDataLength = reader.ReadInt32();
                byte[] robotData = reader.ReadBytes(robotDataLength);
                // This Int32 is read and discarded only to move past it.
                reader.ReadInt32();
                // Later cast to uint, so a negative value wraps, e.g. -1 becomes 4294967295.
                int cpu = reader.ReadInt32();
                bool firstFlag = reader.ReadBoolean();
                string robotName = reader.ReadString();
                int tier = reader.ReadInt32();

                int weaponCount = reader.ReadInt32();
                int[] weaponOrder = new int[weaponCount];
                for (int j = 0; j < weaponCount; j++)
                {
                    weaponOrder[j] = reader.ReadInt32();
                }

                int colourDataLength = reader.ReadInt32();
                // ReadBytes returns fewer bytes instead of throwing if the stream ends early.
                byte[] colourData = reader.ReadBytes(colourDataLength);
                bool secondFlag = reader.ReadBoolean();

                string clan;
                FlagCountMessage avatarInfo;

                if (name == Authentication.User.Instance().Username)
                {
                    clan = parameters.localUserClan;
                    avatarInfo = new FlagCountMessage(parameters.useCustomAvatar, parameters.avatarID);
                }
                else
                {
                    clan = null;
                    avatarInfo = new FlagCountMessage(false, AvatarUtilities.GetAvatarIndex(name));
                }

                // Both double arguments are zero; nothing in the record supplies them.
                PlayerRecord player = new PlayerRecord(name, robotId, robotData, (uint)cpu, firstFlag, robotName, tier, playerLevel, avatarInfo, clan, secondFlag, 0d, 0d, weaponOrder, colourData);
                players.Add(player);
            }
        }

        return players;
    }

    public void Inject(SinglePlayerLoadTDMAIParameters parameters)
    {
        this.parameters = parameters;
    }
}
