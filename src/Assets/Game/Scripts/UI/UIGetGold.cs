/*
 * Shows a line of text about gold received and hides itself when its close button is released.
 * Init and Dispose add and remove the close handler in pairs.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Tells the gold just got; closes on its button.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGetGold")]
    public class UIGetGold : UIBase
    {
        public UILabel lab_Gold;
        public GameObject but_Close;

        public override void Init()
        {
            UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
        }

        public override void Reset()
        {
        }

        public void Show(string text)
        {
            // The text is shown exactly as given; the caller does any number formatting.
            this.lab_Gold.text = text;
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
        }

        private void onCloseButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Hidden rather than destroyed, so a later open reuses this object.
                gbb.GetUIManager.CloseUI(this.myGameObject);
            }
        }
    }
}
