/*
 * Shows a car's name in the current language and hides itself when its close button is released.
 * Init and Dispose add and remove the same press handler, so they are meant to be called in pairs.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Tells the name of the car just got; closes on its button.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGetCar")]
    public class UIGetCar : UIBase
    {
        public UILabel lab_CarName;
        public GameObject but_Close;

        public override void Init()
        {
            UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
        }

        public override void Reset()
        {
        }

        public void Show(CarModel carModel)
        {
            // The English name field is passed to the language helper as the lookup key.
            this.lab_CarName.text = LanguageHelper.Instance.GetString(carModel.name_EN);
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
        }

        private void onCloseButtonPressHandler(GameObject go, bool state)
        {
            // The handler acts on release (state false), not on press-down.
            if (!state)
            {
                // The screen is only hidden and stays in the UI buffer, so the next open shows the
                // same object again.
                gbb.GetUIManager.CloseUI(this.myGameObject);
            }
        }
    }
}
