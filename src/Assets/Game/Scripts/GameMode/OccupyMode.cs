/*
 * Marks the occupy rules; BaseGameMode sets isSuccessOccupy once every computer has fallen during
 * a round.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 占领模式：电脑掉下后不再出现，全部掉下即占领成功（用时越短越好）
    /// </summary>
    [AddComponentMenu("Game/GameMode/OccupyMode")]
    public class OccupyMode : ExtensionMonoBehaviour
    {
        public bool isSuccessOccupy;
    }
}
