// Stand-in for EasyAntiCheat.Client.Hydra's Runtime: no anti-cheat runs here; it raises no state change and has no messages to pass on.
using System;

namespace EasyAntiCheat.Client.Hydra
{
    public static class Runtime
    {
        public static EventHandler<StateChangedEventArgs> OnStateChanged;

        public static EventHandler<LoadCompletedEventArgs> OnLoadCompleted;

        public static void PollStatus()
        {
        }

        public static bool PopNetworkMessage(out byte[] message, out int messageLength)
        {
            message = null;
            messageLength = 0;
            return false;
        }

        public static void PushNetworkMessage(byte[] message, int messageLength)
        {
        }

        public static void ConnectionReset()
        {
        }

        public static void Release()
        {
        }
    }
}
