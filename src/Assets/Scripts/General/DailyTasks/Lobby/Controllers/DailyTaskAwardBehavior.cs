/*
 * Grants a finished daily task's reward and records the claim. Award first stamps the progress
 * record with the current time, stores it by rank and saves all progress. It then credits the
 * reward and opens the award window, showing the amount under the translated "REWARD" title.
 */
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.General.DailyTasks.Lobby.Controllers
{
    public class DailyTaskAwardBehavior : IDailyTaskAwardBehavior
    {
        private readonly SharedData _sharedData;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly ITranslator _translator;
        private readonly IUnityTimeProvider _unityTimeProvider;

        public DailyTaskAwardBehavior(IDailyTasksProgressStorage dailyTasksProgressStorage, SharedData sharedData,
            ICurrencyStorage<ECurrencyType> currencyStorage, IItemAwardWindowController itemAwardWindowController,
            ITranslator translator, IUnityTimeProvider unityTimeProvider)
        {
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedData = sharedData;
            _currencyStorage = currencyStorage;
            _itemAwardWindowController = itemAwardWindowController;
            _translator = translator;
            _unityTimeProvider = unityTimeProvider;
        }

        public void Award(DailyTaskData dailyTaskData, DailyTaskProgressData dailyTaskProgressData)
        {
            // StartTimerTime records the moment of claiming on the same progress object that is
            // stored next, so the saved slot carries the new time.
            dailyTaskProgressData.StartTimerTime = _unityTimeProvider.DateTime;
            _dailyTasksProgressStorage.SetDailyTaskProgressData(dailyTaskProgressData);
            _dailyTasksProgressStorage.SaveTasks();

            // A Danger reward does not go to the currency storage. It is added to both
            // PlayerDangerInternal and PlayerDangerPublic on the shared data, which is saved at
            // once. Every other currency type goes through AddCurrency.
            if (dailyTaskData.RewardType == ECurrencyType.Danger)
            {
                _sharedData.PlayerDangerInternal += dailyTaskData.RewardValue;
                _sharedData.PlayerDangerPublic += dailyTaskData.RewardValue;
                _sharedData.Save();
                // The window callback closes the window whatever result it reports. The reward is
                // credited before the window opens, so closing the window does not affect it.
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), (result) =>
                {
                    _itemAwardWindowController.Close();
                });
            }
            else
            {
                _currencyStorage.AddCurrency(dailyTaskData.RewardType, dailyTaskData.RewardValue);
                _itemAwardWindowController.ShowCurrency(dailyTaskData.RewardType, _translator.Get("REWARD"), dailyTaskData.RewardValue.ToString(), (result) =>
                {
                    _itemAwardWindowController.Close();
                });
            }
        }
    }
}
