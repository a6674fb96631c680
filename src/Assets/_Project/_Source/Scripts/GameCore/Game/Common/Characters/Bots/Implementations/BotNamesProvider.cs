/*
 * Loads bot names from a text asset, one name per non-empty line, and maps a numeric id to one of
 * them by scaling. LoadData must run before GetRandomBotNameById, because the names array is only
 * filled there.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    internal class BotNamesProvider : IBotNamesProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private string[] _botNames;

        public BotNamesProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string path)
        {
            var text = _resourceProvider.LoadAsset<UnityEngine.TextAsset>(path);
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF line endings
            // without producing blank names.
            _botNames = text.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetRandomBotNameById(int id)
        {
            // With 8 names, id 2500 gives 0.25 * 8 = 2, minus 1 = index 1; id 0 gives -1, which
            // Math.Max raises to index 0.
            var idIndex = Math.Max(0, (int)Math.Round(id / 10000f * _botNames.Length) - 1);
            return _botNames[idIndex];
        }
    }
}
