// Replacement for I2 Localization's I2.Loc.LocalizationManager: terms read from the text asset "I2Languages"
// in src/Assets/Resources, {"TERM": {"English": "...", "Russian": "..."}}; an unknown term gives null.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, Dictionary<string, string>> _terms;

        /// <summary>
        /// Fixed English start; I2 picks it from the device language.
        /// </summary>
        public static string CurrentLanguage { get; set; } = "English";

        public static string GetTranslation(string Term)
        {
            if (_terms == null)
            {
                var asset = Resources.Load<TextAsset>("I2Languages");
                _terms = asset == null
                    ? new Dictionary<string, Dictionary<string, string>>()
                    : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
            }

            return Term != null && _terms.TryGetValue(Term, out var translations) && translations.TryGetValue(CurrentLanguage, out var text) ? text : null;
        }
    }
}
