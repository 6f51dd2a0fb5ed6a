using System;
using System.Collections.Generic;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Player;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// 3D car list: "random" (-1) and every car model, one shown at a time; a swipe (NGUI drag)
    /// moves to the next or previous entry.
    /// </summary>
    [AddComponentMenu("Game/UI/ScrollView3D")]
    public class ScrollView3D : UIBase
    {
        // Where the shown car stands.
        public Transform point;
        // Drag distance that counts as a swipe.
        public float dragThreshold = 50f;

        public Action<int, bool> onChangeSelectIdHandler;

        private List<int> _ids = new List<int>();
        private int _index;
        private float _dragDelta;
        private Controller _car;

        public override void Init()
        {
            UIEventListener.Get(this.myGameObject).onDragStart += this.onDragStartHandler;
            UIEventListener.Get(this.myGameObject).onDrag += this.onDragHandler;
            UIEventListener.Get(this.myGameObject).onDragEnd += this.onDragEndHandler;
        }

        public override void Reset()
        {
            this._ids.Clear();
            this._ids.Add(-1);
            for (int i = 0; i < GlobalRes.Instance.CarModels.Length; i++)
            {
                this._ids.Add(GlobalRes.Instance.CarModels[i].id);
            }
        }

        /// <summary>
        /// Selects the car without raising onChangeSelectIdHandler; an unknown id selects "random".
        /// </summary>
        public void Reset(int selectCarID)
        {
            this.Reset();
            this._index = Mathf.Max(0, this._ids.IndexOf(selectCarID));
            this.showCar();
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.myGameObject).onDragStart -= this.onDragStartHandler;
            UIEventListener.Get(this.myGameObject).onDrag -= this.onDragHandler;
            UIEventListener.Get(this.myGameObject).onDragEnd -= this.onDragEndHandler;
        }

        private void showCar()
        {
            if (this._car != null)
            {
                Destroy(this._car.myGameObject);
                this._car = null;
            }
            var id = this._ids[this._index];
            if (id < 0)
            {
                return;
            }
            // A still copy of the car stands on the point.
            this._car = Instantiate(GlobalRes.Instance.GetCarModel(id).prefab, this.point.position, this.point.rotation).GetComponent<Controller>();
            this._car.myRigidbody.isKinematic = true;
            this._car.myTransform.parent = this.point;
        }

        private void onDragStartHandler(GameObject go)
        {
            this._dragDelta = 0f;
        }

        private void onDragHandler(GameObject go, Vector2 delta)
        {
            this._dragDelta += delta.x;
        }

        private void onDragEndHandler(GameObject go)
        {
            // Swiping left shows the next car, swiping right the previous one.
            var index = this._index;
            if (this._dragDelta <= -this.dragThreshold)
            {
                index++;
            }
            else if (this._dragDelta >= this.dragThreshold)
            {
                index--;
            }
            if (index == this._index || index < 0 || index >= this._ids.Count)
            {
                return;
            }
            this._index = index;
            this.showCar();
            var id = this._ids[index];
            Debuger.Log("[ScrollView3D]: select " + id);
            if (this.onChangeSelectIdHandler != null)
            {
                this.onChangeSelectIdHandler(id, id < 0 || GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(id));
            }
        }
    }
}
