/*
 * Keeps the UI layout provider's mode in step with the layout mode stored in SharedData. Build
 * subscribes to SharedData changes and applies the current mode at once; Dispose unsubscribes.
 */
using System;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class UiLayoutDataProviderBuilder : IUiLayoutDataProviderBuilder, IDisposable
    {
        private readonly SharedData _sharedData;
        private readonly IUiLayoutDataProvider _uiLayoutDataProvider;

        public UiLayoutDataProviderBuilder(SharedData sharedData, IUiLayoutDataProvider uiLayoutDataProvider)
        {
            _sharedData = sharedData;
            _uiLayoutDataProvider = uiLayoutDataProvider;
        }

        public void Build()
        {
            _sharedData.OnChange += OnChangeSharedData;
            // This direct call applies the mode already stored, since the subscription alone
            // reacts only to change notifications raised after this point.
            OnChangeSharedData();
        }

        private void OnChangeSharedData()
        {
            // Every SharedData change re-selects the mode, even when the layout mode itself did
            // not change.
            _uiLayoutDataProvider.SelectMode(_sharedData.GameUiLayoutMode);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= OnChangeSharedData;
        }
    }
}
