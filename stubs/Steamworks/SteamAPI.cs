// Stand-in for Steamworks' API: no Steam client runs here, so Init reports it isn't running and every call answers "no".
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            return false;
        }
    }

    public static class SteamUser
    {
        public static bool BLoggedOn()
        {
            return false;
        }

        public static CSteamID GetSteamID()
        {
            return new CSteamID();
        }
    }

    public static class SteamUtils
    {
        public static bool IsOverlayEnabled()
        {
            return false;
        }

        /// <summary>
        /// Does nothing here, where Steam moves the corner its overlay's notifications appear in.
        /// </summary>
        public static void SetOverlayNotificationPosition(ENotificationPosition eNotificationPosition)
        {
        }
    }

    public static class SteamFriends
    {
        /// <summary>
        /// Opens nothing here, where Steam shows the page in its overlay.
        /// </summary>
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }
}
