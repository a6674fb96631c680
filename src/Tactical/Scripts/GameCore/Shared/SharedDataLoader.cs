/*
 * Reads the saved SharedData from PlayerPrefs, falls back to defaults when nothing is stored, and
 * raises both danger values to at least 1000.
 */
using ShooterEngine.GameCore.Shared.Interfaces;
using LitJson;
using UnityEngine;

public class SharedDataLoader : ISharedDataLoader
{
    private const int DangerMinValue = 1000;

    public ShooterEngine.GameCore.Shared.SharedData Load()
    {
        var data = PlayerPrefs.GetString(nameof(ShooterEngine.GameCore.Shared.SharedData));
        if (string.IsNullOrEmpty(data))
        {
            return ShooterEngine.GameCore.Shared.SharedData.GetDefault();
        }

        var sharedData = JsonMapper.ToObject<ShooterEngine.GameCore.Shared.SharedData>(data);
        // For example, a stored value of 850 is loaded as 1000; values of 1000 or more are kept.
        if (sharedData.PlayerDangerInternal < DangerMinValue)
        {
            sharedData.PlayerDangerInternal = DangerMinValue;
        }

        if (sharedData.PlayerDangerPublic < DangerMinValue)
        {
            sharedData.PlayerDangerPublic = DangerMinValue;
        }

        return sharedData;
    }
}
