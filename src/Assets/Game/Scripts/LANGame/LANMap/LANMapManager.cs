using UnityEngine;

namespace Assets.Game.Scripts.LANGame.LANMap
{
    /// <summary>
    /// The LAN map's points where players come on the field.
    /// </summary>
    [AddComponentMenu("Game/LANGame/LANMap/LANMapManager")]
    public class LANMapManager : MonoBehaviour
    {
        private static LANMapManager _Instance;

        public static LANMapManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        public Transform[] brushPlayerPoints;

        private void Awake()
        {
            _Instance = this;
        }
    }
}
