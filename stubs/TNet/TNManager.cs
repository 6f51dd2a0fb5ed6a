// Stand-in for TNet's TNManager (in-process, no network: only the local player's name).
namespace TNet
{
    public static class TNManager
    {
        public static string playerName = "Guest";
    }
}
