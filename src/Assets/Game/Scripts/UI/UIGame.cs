using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// In-game screen: bubbles and score tips are put under it.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGame")]
    public class UIGame : UIBase
    {
        // Sprite names of the expression bubbles.
        public static readonly string[] BOREDS = { "bored_0", "bored_1", "bored_2" };
        public static readonly string[] ANGRES = { "angry_0", "angry_1", "angry_2" };
        public static readonly string[] PANICS = { "panic_0", "panic_1", "panic_2" };

        public override void Init()
        {
        }

        public override void Reset()
        {
            Debuger.Log("[UIGame]: Reset");
        }

        public override void Dispose()
        {
        }
    }
}
