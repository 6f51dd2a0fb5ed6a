/*
 * Room screen for TNet play: Reset gives it the room manager, and releasing the select-car button
 * hides it and opens the car choice screen, passing itself so that screen can show it again.
 */
using Assets.Game.Scripts.TNetGame.Room;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI.TNetGame
{
    /// <summary>
    /// TNet room screen; hidden while the car choice is open, which shows it again on closing.
    /// </summary>
    [AddComponentMenu("Game/UI/TNetGame/UITNetRoom")]
    public class UITNetRoom : UIBase
    {
        public TNetRoomManager room;
        public GameObject but_SelectCar;

        public override void Init()
        {
            UIEventListener.Get(this.but_SelectCar).onPress += this.onSelectCarButtonPressHandler;
        }

        public override void Reset()
        {
        }

        public void Reset(TNetRoomManager room)
        {
            this.room = room;
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_SelectCar).onPress -= this.onSelectCarButtonPressHandler;
        }

        private void onSelectCarButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Hidden before the car choice opens, and only on release.
                this.myGameObject.SetActive(false);
                gbb.GetUIManager.OpenUI<UITNetSelectCar>("TNetGame/UITNetSelectCar").Reset(this);
            }
        }
    }
}
