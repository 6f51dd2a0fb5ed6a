/*
 * Asset that holds an AI's mass, an item-seeking flag and min/max time ranges for waiting, finding
 * and colliding; it is created from the Model/AIModel menu.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New AI Model", menuName = "Model/AIModel")]
    public class AIModel : ScriptableObject
    {
        // 质量
        public float mass;
        // 是否需要寻找道具
        public bool isNeedDiscoveryItem;

        public float waitMinTime;
        public float waitMaxTime;

        public float findMinTime;
        public float findMaxTime;

        public float collisionMinTime;
        public float collisionMaxTime;
    }
}
