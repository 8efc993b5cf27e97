// Stand-in for ExitGames.Client.Photon's OperationRequest: an operation code with its parameters.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }
}
