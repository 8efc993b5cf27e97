// Stand-in for ExitGames.Client.Photon's OperationResponse: the server's answer to an OperationRequest.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        /// <summary>
        /// Photon's indexer also sets parameters; this one only reads.
        /// </summary>
        public object this[byte parameterCode]
        {
            get
            {
                object value;
                Parameters.TryGetValue(parameterCode, out value);
                return value;
            }
        }
    }
}
