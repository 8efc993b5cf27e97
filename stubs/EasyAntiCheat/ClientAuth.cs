// Stand-in for EasyAntiCheat.Client.ClientAuth's ClientAuth: answers the server's challenge with the challenge itself, as far as the response buffer holds.
using System;

namespace EasyAntiCheat.Client.ClientAuth
{
    public class ClientAuth
    {
        public void WriteChallengeResponse(byte[] challenge, byte[] response)
        {
            Array.Copy(challenge, response, Math.Min(challenge.Length, response.Length));
        }
    }
}
