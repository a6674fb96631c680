/*
 * Counts launches and accumulated play time across sessions, stored as JSON in PlayerPrefs.
 * Initialize loads the saved record, keeps its total as this session's base and counts one launch.
 * Pausing or quitting writes the base plus Unity's Time.time as the new total. Tracking runs only
 * while Enable is true, and SetEnable saves the flag at once.
 */
using Engine.Extensions.Unity.Interfaces;
using LitJson;
using ShooterEngine.General.Offerwall.AppRuntime.Data;
using ShooterEngine.General.Offerwall.AppRuntime.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.Offerwall.AppRuntime.Controllers
{
    public class AppRuntimeController : IAppRuntime, IApplicationQuitListener, IApplicationPauseListener
    {
        private const string AppRuntimePrefsKey = "AppRuntimeController.AppRuntimeData";

        private float _totalTimeInStart;

        private AppRuntimeData _appRuntimeData;

        public int NumberLaunch => _appRuntimeData.NumberLaunch;
        public int TotalTime    => _appRuntimeData.TotalTime;
        public bool Enable      => _appRuntimeData.Enable;

        public void Initialize()
        {
            // Initialize must run before any other member, since _appRuntimeData stays null until
            // then.
            _appRuntimeData = LoadData();

            if (_appRuntimeData.Enable)
            {
                _totalTimeInStart = _appRuntimeData.TotalTime;
                // The new count is stored only at the next save, which happens in SetEnable, on
                // pause or on quit.
                _appRuntimeData.NumberLaunch++;
            }
        }
        
        public void SetEnable(bool enable)
        {
            _appRuntimeData.Enable = enable;
            SaveData(_appRuntimeData);
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            if(pauseStatus)
                SetTime(Time.time);
        }

        public void OnApplicationQuit()
        {
            SetTime(Time.time);
        }

        private void SetTime(float time)
        {
            if (Enable)
            {
                // Time.time counts this session's seconds, so the total is rebuilt rather than
                // added to. With a base of 100 and Time.time at 30.7, it becomes 130, and a later
                // save overwrites it with a larger sum.
                _appRuntimeData.TotalTime = (int) (_totalTimeInStart + time);
                SaveData(_appRuntimeData);
            }
        }

        private AppRuntimeData LoadData()
        {
            var dataString =  PlayerPrefs.GetString(AppRuntimePrefsKey);
            // When nothing is saved, a fresh record is used: zero launches, zero time, and
            // enabled.
            return string.IsNullOrEmpty(dataString) ? new AppRuntimeData() : JsonMapper.ToObject<AppRuntimeData>(dataString);
        }

        private void SaveData(AppRuntimeData data)
        {
            string dataString  = JsonMapper.ToJson(data);
            PlayerPrefs.SetString(AppRuntimePrefsKey, dataString);
        }
    }
}
