/*
 * Keeps one shared anger meter. PlusAngryValue fills it up to 100. Once it is full, Tick counts
 * time: after SHOW_DELAY it opens a click phase in which PlusClickNumber counts taps, and after
 * CLICK_DURATION more seconds it resets everything and hides the panel. The three handlers report
 * the value, the click count and the phase's progress from 0 to 1 to whoever subscribed, and
 * ClearHandler drops them all.
 */
using System;
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameLogicSystem
{
    /// <summary>
    /// 愤怒系统：被撞积累愤怒值，满值后进入限时疯狂点击
    /// </summary>
    public class AngrySystem
    {
        public const int TOTAL_ANGRY_VALUE = 100;
        // 满值后多久开始点击，点击持续的时间（秒）
        public const float SHOW_DELAY = 1f;
        public const float CLICK_DURATION = 5f;

        private static AngrySystem _Instance;

        private AngrySystem()
        {
        }

        public static AngrySystem Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new AngrySystem();
                }
                return _Instance;
            }
        }

        public Action<int, int> onAngryValueChange;
        public Action<int> onClickNumberChange;
        public Action<float> onClickTimerUpdate;

        private int _angryValue;
        private int _clickNumber;
        // 满值后经过的时间
        private float _timer;

        /// <summary>
        /// True from SHOW_DELAY seconds after the meter filled until Tick resets it. For example,
        /// it becomes true once _timer reaches 1 while the meter stays at 100.
        /// </summary>
        public bool isClicking
        {
            get { return _angryValue >= TOTAL_ANGRY_VALUE && _timer >= SHOW_DELAY; }
        }

        public void ClearHandler()
        {
            onAngryValueChange = null;
            onClickNumberChange = null;
            onClickTimerUpdate = null;
        }

        public void Reset()
        {
            _angryValue = 0;
            _clickNumber = 0;
            _timer = 0;
        }

        public void PlusAngryValue(int value)
        {
            if (_angryValue >= TOTAL_ANGRY_VALUE)
            {
                return;
            }
            // Clamped so overshoot stops at the cap: 90 plus 25 gives 100. Once the meter is at
            // 100, further gains are ignored by the check above, so the timer restarts only while
            // the meter is filling.
            _angryValue = Mathf.Min(_angryValue + value, TOTAL_ANGRY_VALUE);
            _timer = 0;
            if (onAngryValueChange != null)
            {
                onAngryValueChange(_angryValue, TOTAL_ANGRY_VALUE);
            }
        }

        public void PlusClickNumber()
        {
            if (!isClicking)
            {
                return;
            }
            _clickNumber++;
            if (onClickNumberChange != null)
            {
                onClickNumberChange(_clickNumber);
            }
        }

        public void Tick(float deltaTime)
        {
            if (_angryValue < TOTAL_ANGRY_VALUE)
            {
                return;
            }
            // Read before the timer grows, so only the frame that crosses SHOW_DELAY opens the
            // phase and zeroes the click count.
            bool isStart = !isClicking;
            _timer += deltaTime;
            if (!isClicking)
            {
                return;
            }
            if (isStart)
            {
                Debuger.Log("[AngrySystem]: ShowAngryOperation");
                _clickNumber = 0;
                UIAngrySystem.ShowAngryOperation();
            }

            // Progress through the click phase. With SHOW_DELAY 1 and CLICK_DURATION 5, a _timer
            // of 3.5 gives 0.5. At 6 it reaches the clamp of 1, which ends the phase.
            float per = Mathf.Min((_timer - SHOW_DELAY) / CLICK_DURATION, 1f);
            if (onClickTimerUpdate != null)
            {
                onClickTimerUpdate(per);
            }
            if (per >= 1f)
            {
                Debuger.Log("[AngrySystem]: HideAngryOperation clicks = " + _clickNumber);
                // Reset empties the meter before the handler runs, so the handler reports 0 of
                // 100.
                Reset();
                UIAngrySystem.HideAngryOperation();
                if (onAngryValueChange != null)
                {
                    onAngryValueChange(_angryValue, TOTAL_ANGRY_VALUE);
                }
            }
        }
    }
}
