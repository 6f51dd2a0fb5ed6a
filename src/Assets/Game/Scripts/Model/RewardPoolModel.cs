/*
 * Asset that holds a plain list of integer ids; it is created from the Model/RewardPoolModel menu.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Reward Pool Model", menuName = "Model/RewardPoolModel")]
    public class RewardPoolModel : ScriptableObject
    {
        public int[] ids;
    }
}
