// Stand-in for Steamworks' value types, enums and callbacks; with no Steam running, no callback is ever raised.
namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2
    }

    public enum ENotificationPosition
    {
        k_EPositionTopLeft
    }

    public struct UserStatsReceived_t
    {
        public EResult m_eResult;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate func;

        Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        /// <summary>
        /// Only stores func, where Steamworks.NET registers it to run when Steam posts the
        /// callback.
        /// </summary>
        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
