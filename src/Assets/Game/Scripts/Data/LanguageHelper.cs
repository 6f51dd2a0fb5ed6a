/*
 * Loads key-to-text pairs from the Config/language text resource into a dictionary and answers
 * lookups through one lazily created instance. Init must run before GetString can return loaded
 * text. GetString also reads the saved language setting through GameLocalDataHelper, so that data
 * must be available when it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class LanguageHelper
    {
        private static LanguageHelper _Instance;

        private Dictionary<string, string> _multLanguagePack;

        private LanguageHelper()
        {

        }

        public static LanguageHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LanguageHelper();
                }
                return _Instance;
            }
        }

        public void Init()
        {
            Debuger.Log("[LanguageHelper]: >>>>>>>>>>>>>>>>>>>>>>>Init");

            _multLanguagePack = new Dictionary<string, string>();

            TextAsset textAsset = Resources.Load<TextAsset>("Config/language");
            using (MemoryStream mStream = new MemoryStream(textAsset.bytes))
            {
                StreamReader sr = new StreamReader(mStream, System.Text.Encoding.UTF8);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Each line is split on '|': part 0 is the key and part 1 is the text, further
                    // parts are dropped, and lines without '|' are skipped. For example, a|b|c
                    // stores a -> b.
                    string[] kv = line.Split('|');
                    if (kv.Length < 2)
                    {
                        continue;
                    }
                    // A duplicate key keeps its first value; later lines with the same key are
                    // only logged.
                    if (!_multLanguagePack.ContainsKey(kv[0]))
                    {
                        _multLanguagePack.Add(kv[0], kv[1]);
                        Debuger.Log(kv[0] + " | " + kv[1]);
                    }
                    else
                    {
                        Debuger.Log(kv[0] + "(key repeat)");
                    }
                }
                sr.Close();
                mStream.Close();
            }

            Debuger.Log("[LanguageHelper]: >>>>>>>>>>>>>>>>>>>>>>>Complete");
        }

        public string GetString(string key)
        {
            // For a language value of 1 or less, the key itself is returned as the display text;
            // only higher values use the loaded pack.
            if (GameLocalDataHelper.Instance.data.language <= 1)
            {
                return key;
            }
            if (_multLanguagePack != null && _multLanguagePack.ContainsKey(key))
            {
                return _multLanguagePack[key];
            }
            // A missing key, or a pack that was never loaded, gives the literal text None instead
            // of null.
            return "None";
        }
    }
}
