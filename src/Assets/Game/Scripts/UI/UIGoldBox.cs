/*
 * Shows a gold amount that is added to the saved local data when the open button is released.
 * Reset(int, Action) must run first to set the amount and callback. On release the gold is added
 * and saved, the screen is destroyed and dropped from the UI buffer, and then the callback runs.
 */
using System;
using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Gold box: opening it adds the gold, saves, closes the box and runs the callback.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGoldBox")]
    public class UIGoldBox : UIBase
    {
        public UILabel lab_Gold;
        public GameObject but_Open;

        private int _gold;
        private Action _callback;

        public override void Init()
        {
            UIEventListener.Get(this.but_Open).onPress += this.onOpenButtonPressHandler;
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// This overload does the real setup; the parameterless override does nothing. Example:
        /// gold 50 shows "+50".
        /// </summary>
        public void Reset(int gold, Action callback)
        {
            this._gold = gold;
            this._callback = callback;
            this.lab_Gold.text = "+" + gold;
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Open).onPress -= this.onOpenButtonPressHandler;
        }

        private void onOpenButtonPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                return;
            }
            Debuger.Log("[UIGoldBox]: open " + this._gold);
            // Without a call to Reset(gold, callback), _gold is still 0 and nothing is added.
            GameLocalDataHelper.Instance.data.gold += this._gold;
            GameLocalDataHelper.Instance.Save();
            // The screen is destroyed and removed from the buffer, so the next open builds a fresh
            // one from the prefab.
            gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
            // The callback runs after the close, so it can open other screens.
            if (this._callback != null)
            {
                this._callback();
            }
        }
    }
}
