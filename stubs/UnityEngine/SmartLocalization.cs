// Stand-in for the SmartLocalization plug-in: strings per culture from the Resources file
// Localization/<culture> (lines "key=value", "\n" for a line break); a culture without a file
// falls back to English.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        public const string DefaultCulture = "en-US";

        private static LanguageManager _instance;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageManager();
                    _instance.ChangeLanguage(DefaultCulture);
                }
                return _instance;
            }
        }

        public string CurrentCulture { get; private set; }

        public void ChangeLanguage(string languageCode)
        {
            var asset = Resources.Load<TextAsset>("Localization/" + languageCode);
            if (asset == null && languageCode != DefaultCulture)
            {
                ChangeLanguage(DefaultCulture);
                return;
            }
            CurrentCulture = languageCode;
            _texts.Clear();
            if (asset == null) return;
            foreach (var line in asset.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split <= 0 || line.StartsWith("#")) continue;
                _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }

        /// <summary>The text for the key in the current language, or null without one.</summary>
        public string GetTextValue(string key)
        {
            string value;
            return _texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
