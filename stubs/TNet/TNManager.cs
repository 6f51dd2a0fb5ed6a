// Stand-in for TNet's TNManager (in-process, no network: the local player's name; never connected).
namespace TNet
{
    public static class TNManager
    {
        public static string playerName = "Guest";

        public static bool isConnected { get { return false; } }
        public static bool isInChannel { get { return false; } }
    }
}
