/*
 * Contract for a translator that returns strings by key for a current language and signals when
 * the language changes.
 */
using System;
using UnityEngine;

namespace Engine.PluginWrappers.Localization.Interfaces
{
    public interface ITranslator
    {
        event Action OnLanguageChange;

        SystemLanguage CurrentLanguage { get; }

        string Get(string key);
        void SetLanguage(SystemLanguage language);
    }
}
