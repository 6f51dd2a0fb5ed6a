/*
 * Game-wide price and count constants, plus helpers for an escalating wait interval and a
 * placeholder nickname.
 */
using UnityEngine;

namespace Assets.Game.Scripts
{
    public class ConstValue
    {
        public const int CARBOX_PRICE = 200;
        public const int GOLDBOX_NUMBER_BIG = 200;
        public const int RESURRECTION_PRICE = 100;

        /// <summary>
        /// Minutes double from 15 for 1 up to 480 for 6; any other value, including 0 or a
        /// negative, yields 960.
        /// </summary>
        public static int GetNextIntervalMinute(int number)
        {
            switch (number)
            {
                case 1: return 15;
                case 2: return 30;
                case 3: return 60;
                case 4: return 120;
                case 5: return 240;
                case 6: return 480;
                default: return 960;
            }
        }

        public static string GetRandomNickname()
        {
            // The int overload of Random.Range excludes 10, so this gives P followed by four
            // digits 0–9.
            return string.Format("P{0}{1}{2}{3}",Random.Range(0, 10), Random.Range(0, 10), Random.Range(0, 10), Random.Range(0, 10));
        }
    }
}
