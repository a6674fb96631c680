/*
 * Wraps the I2 localization manager with a language switch that only knows Russian and English and
 * maps every other language to English. Initialize takes the language from the injected getter, or
 * from the device language when the getter returns null or empty. Every SetLanguage call passes
 * the resulting name to the injected setter. OnLanguageChange fires only when I2's current
 * language actually changes.
 */
using System;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.Localization.Controllers
{
    public class I2TranslateController : ITranslator
    {
        private const string English = "English";
        private const string Russian = "Russian";
        private const SystemLanguage DefaultLanguage = SystemLanguage.English;
        
        public event Action OnLanguageChange;
        
        public SystemLanguage CurrentLanguage
        {
            // Any I2 language name other than the two constants reads back as English.
            get => ToSystemLanguage(I2.Loc.LocalizationManager.CurrentLanguage); 
        }
        
        private readonly Func<string> _getLanguageFunc;
        private readonly Action<string> _setLanguageAction;
        
        public I2TranslateController(Func<string> getLanguageFunc, Action<string> setLanguageAction)
        {
            _getLanguageFunc = getLanguageFunc;
            _setLanguageAction = setLanguageAction;
        }

        public void Initialize()
        {
            var cacheLanguage = _getLanguageFunc?.Invoke();
            if (string.IsNullOrEmpty(cacheLanguage)) 
            {
                SetLanguage(Application.systemLanguage);
            }
            else 
            {
                SetLanguage(cacheLanguage);
            }
        }

        public string Get(string key)
        {
            return I2.Loc.LocalizationManager.GetTranslation(key);
        }

        public void SetLanguage(SystemLanguage language)
        {
            var fixLanguage = FromSystemLanguage(language);
            // The comparison keeps OnLanguageChange from firing when the language is set to its
            // current value, for example on Initialize with the cached language already active.
            if (I2.Loc.LocalizationManager.CurrentLanguage != fixLanguage)
            {
                I2.Loc.LocalizationManager.CurrentLanguage = fixLanguage;
                OnLanguageChange?.Invoke();
            }
            // The setter runs even when nothing changed, so the stored value is refreshed on every
            // call.
            _setLanguageAction?.Invoke(fixLanguage);
        }
        
        public void SetLanguage(string language)
        {
            SetLanguage(ToSystemLanguage(language));
        }

        private string FromSystemLanguage(SystemLanguage systemLanguage)
        {
            switch (systemLanguage)
            {
                case SystemLanguage.Russian:
                    return Russian;
                case SystemLanguage.English:
                    return English;
            }
            // Every unmapped language falls back here; SystemLanguage.German, for example, becomes
            // "English".
            return DefaultLanguage.ToString();
        }

        private SystemLanguage ToSystemLanguage(string currentLanguage)
        {            
            switch (currentLanguage)
            {
                case Russian:
                    return SystemLanguage.Russian;
                case English:
                    return SystemLanguage.English;                    
            }
            // Unknown names, null included, map to English; "French" gives SystemLanguage.English.
            return DefaultLanguage;
        }

        public void Dispose()
        {
            OnLanguageChange = null;
        }
    }
}
