// Stand-in for ExitGames.Client.Photon's EventData: an event the server pushes to the client.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }
}
