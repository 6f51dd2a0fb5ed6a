using UnityEngine;
using ELROREL.Core;
using ELROREL.UI;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Player;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// In-game screen: bubbles and score tips are put under it; its joystick drives the person's car.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGame")]
    public class UIGame : UIBase
    {
        // Sprite names of the expression bubbles.
        public static readonly string[] BOREDS = { "bored_0", "bored_1", "bored_2" };
        public static readonly string[] ANGRES = { "angry_0", "angry_1", "angry_2" };
        public static readonly string[] PANICS = { "panic_0", "panic_1", "panic_2" };

        public MyJoystick joystick;

        public override void Init()
        {
            PlayerObject.JoinJoystick(joystick, () => BaseGameMode.Instance.person);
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
