// Stand-in for EasyAntiCheat.Client's event arguments: what Runtime reports when its state changes or it has loaded.
using System;

namespace EasyAntiCheat.Client
{
    public enum StateChangeType
    {
        Error
    }

    public enum LoadResult
    {
        Success
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangeType Type;
        public string Message;
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadResult Status;
        public string Message;
    }
}
