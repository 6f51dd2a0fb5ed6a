/*
 * Lazily created singleton holding the game's GameLocalData, stored as JSON under the PlayerPrefs
 * key "_data". Read must run before data is used, since data stays null until then; it falls back
 * to a default object when the JSON is missing or fails to parse, then fills in the language. Save
 * serializes the current object back and flushes PlayerPrefs.
 */
using System;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class GameLocalDataHelper
    {
        private static GameLocalDataHelper _Instance;

        private GameLocalData _data;

        private GameLocalDataHelper()
        {

        }

        public static GameLocalDataHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new GameLocalDataHelper();
                }
                return _Instance;
            }
        }

        public GameLocalData data
        {
            get
            {
                return _data;
            }
        }

        public void Read()
        {
            Debuger.Log("[GameLocalData]:Read");

            _data = new GameLocalData();
            // GetString returns an empty string when the key is absent, as on first launch.
            string json = PlayerPrefs.GetString("_data");
            Debuger.Log("[GameLocalData]:" + json);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // If parsing throws, _data keeps the default object created above.
                    _data = JsonUtility.FromJson<GameLocalData>(json);
                }
                catch (Exception e)
                {
                    Debuger.LogWarning("[GameLocalData]:Read Error >>>" + e);
                }
            }
            // A language of 0 means unset; Chinese system languages pick 2, every other language
            // picks 1.
            if (_data.language == 0)
            {
                _data.language = (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified) ? 2 : 1;
            }

            Debuger.Log("[GameLocalData]:Read Complete");
        }

        public void Save()
        {
            Debuger.Log("[GameLocalData]:Save");
            // Calling Save before Read writes nothing and only logs.
            if (_data != null)
            {
                try
                {
                    string json = JsonUtility.ToJson(_data);
                    Debuger.Log("[GameLocalData]:" + json);
                    PlayerPrefs.SetString("_data", json);
                    // PlayerPrefs.Save writes to disk now instead of waiting for the application
                    // to quit.
                    PlayerPrefs.Save();
                }
                catch (Exception e)
                {
                    Debuger.LogWarning("[GameLocalData]:Save Error >>>" + e);
                }
            }
            Debuger.Log("[GameLocalData]:Save Complete");
        }
    }
}
