/*
 * Asset that describes one car (numeric id, English name, store product ID, two prefabs and a path
 * string); it is created from the Model/CarModel menu.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Car Model", menuName = "Model/CarModel")]
    public class CarModel : ScriptableObject
    {
        public int id;
        public string name_EN;
        public string productID;
        public GameObject prefab;
        public GameObject prefab_LAN;
        public string path_TNet;

    }
}
