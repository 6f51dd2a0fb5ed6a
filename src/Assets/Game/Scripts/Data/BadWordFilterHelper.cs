/*
 * Lazily created singleton that loads a regex pattern from the Config/badword text resource and
 * tests strings against it case-insensitively. Init must run before IsContainsBadWord, because
 * _badWords is null until then and Regex.IsMatch throws on a null pattern.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class BadWordFilterHelper
    {
        private static BadWordFilterHelper _Instance;

        private string _badWords;

        private BadWordFilterHelper()
        {

        }

        public static BadWordFilterHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new BadWordFilterHelper();
                }
                return _Instance;
            }
        }

        public void Init()
        {
            Debuger.Log("[BadWordFilterHelper]:Init");

            // The resource text is used as raw regex syntax, wrapped in a single group.
            _badWords = "(" + Resources.Load<TextAsset>("Config/badword").text + ")";
        }

        public bool IsContainsBadWord(string str)
        {
            return Regex.IsMatch(str, _badWords, RegexOptions.IgnoreCase);
        }
    }
}
