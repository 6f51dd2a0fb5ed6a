using System.Collections;
using Assets.Game.Scripts.TNetGame.Room;
using Assets.Game.Scripts.UI.TNetGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using ELROREL.Core;

namespace Assets.Game.Scripts.TNetGame
{
    /// <summary>
    /// TNet match manager; the statics keep the last match's data for the result screen.
    /// </summary>
    [AddComponentMenu("Game/TNetGame/TNetGameManager")]
    public class TNetGameManager : MonoBehaviour
    {
        public static string[] Nicknames = new string[0];
        public static int[] Scores = new int[0];
        public static int SelfIndex = -1;
        public static int TeamRedScore;
        public static int TeamBlueScore;

        private static TNetGameManager _Instance;

        public static TNetGameManager GetInstance()
        {
            return _Instance;
        }

        private void Awake()
        {
            _Instance = this;
        }

        public void BackToRoom()
        {
            Debuger.Log("[TNetGameManager]: BackToRoom");
            this.StartCoroutine(this.backToRoom());
        }

        private IEnumerator backToRoom()
        {
            // The result screen would go with this scene, so the room waits until it is closed.
            while (UITNetResult.IsOpen())
            {
                yield return null;
            }
            SceneManager.LoadScene(TNetRoomManager.ROOM_SCENE);
        }
    }
}
