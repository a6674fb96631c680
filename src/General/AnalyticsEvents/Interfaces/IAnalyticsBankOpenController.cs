/*
 * Collects the parameters for a bank open analytics event. It records the player's respect, kills
 * and deaths, the source, and swipes and tab flips. It returns these as a dictionary, and Clear
 * resets them.
 */
using System.Collections.Generic;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
    public interface IAnalyticsBankOpenController
    {
        void SetPlayerData(int respect, int kills, int deaths);
        void SetSource(string source);
        void Swipe();
        void FlipTab();
        Dictionary<string, object> GetParameters();
        void Clear();
    }
}
