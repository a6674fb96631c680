/*
 * Holds the state for one bank-open analytics event. Callers set the source, the player's respect,
 * kills and deaths, and flags for tab flips and swipes. GetParameters then turns that state into a
 * key/value map.
 */
using System.Collections.Generic;
using ShooterEngine.General.AnalyticsEvents.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsBankOpenController : IAnalyticsBankOpenController
    {
        private string _source;
        private bool _swipe;
        private bool _flipTab;
        private int _respect;
        private int _kills;
        private int _deaths;

        public AnalyticsBankOpenController()
        {
            
        }

        public void SetPlayerData(int respect, int kills, int deaths)
        {
            _respect = respect;
            _kills = kills;
            _deaths = deaths;
        }
        
        public void SetSource(string source)
        {
            _source = source;
        }
    
        public void Swipe()
        {
            _swipe = true;
        }

        public void FlipTab()
        {
            _flipTab = true;
        }

        /// <summary>
        /// Builds a new dictionary on every call from the current field values. An unset source
        /// appears as a null value.
        /// </summary>
        public Dictionary<string, object> GetParameters()
        {
            return new Dictionary<string, object>()
            {
                {"source", _source},
                {"flip_tab", _flipTab},
                {"respect", _respect},
                {"kills", _kills},
                {"deaths", _deaths}
            };
        }

        /// <summary>
        /// Resets only the source and both flags. Respect, kills and deaths keep their values until
        /// SetPlayerData is called again.
        /// </summary>
        public void Clear()
        {
            _source = null;
            _swipe = false;
            _flipTab = false;
        }
    }
}
