using UnityEngine;

namespace Assets.Game.Scripts.TNetGame.Room
{
    [AddComponentMenu("Game/TNetGame/Room/TNetRoomPlayer")]
    public class TNetRoomPlayer : MonoBehaviour
    {
        public const int TEAM_RED = 0;
        public const int TEAM_BLUE = 1;

        // The local player's team in the team mode.
        public static int MyTeamColor = TEAM_RED;
    }
}
