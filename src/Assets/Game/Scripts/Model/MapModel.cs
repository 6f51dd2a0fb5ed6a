/*
 * Asset that describes one map (id, English name, scene name, channel number and a second scene
 * name); it is created from the Model/MapModel menu.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Map Model", menuName = "Model/MapModel")]
    public class MapModel : ScriptableObject
    {
        public int id;
        public string name_EN;
        public string sceneName;
        public int channelID;
        public string tnetSceneName;
    }
}
