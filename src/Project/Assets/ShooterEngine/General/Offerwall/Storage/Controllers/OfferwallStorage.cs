/*
 * Persists offer-wall progress in PlayerPrefs as one MiniJson object. The object holds a bitmask
 * of shown offers plus the launch number and total time of the last show. Initialization reads the
 * stored object back into the properties, and an empty stored string leaves them all at zero. The
 * setters only change memory, and Save writes all three values back under the same key.
 */
using System;
using System.Collections.Generic;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using MiniJson;
using UnityEngine;

namespace ShooterEngine.General.Offerwall.Storage.Controllers
{
    public class OfferwallStorage : IOfferwallStorage
    {
        const string StoragePrefsKey = "OfferwallStorage.Data";

        public int LastNumberLaunch { get; private set; }
        public int LastTotalTime { get; private set; }

        /// <summary>
        /// Bit n set means the offer with Id n has been shown. For example, after marking ids 0 and
        /// 3 the value is 1 + 8 = 9.
        /// </summary>
        private int ShowedOffers { get; set; }

        public void Initialization()
        {
            var json = PlayerPrefs.GetString(StoragePrefsKey);
            if (!string.IsNullOrEmpty(json))
            {
                Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
                ParseDictionary(dict);
            }
        }

        public void Save()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                ["ShowedOffers"] = ShowedOffers,
                ["LastNumberLaunch"] = LastNumberLaunch,
                ["LastTotalTime"] = LastTotalTime
            };

            string json = Json.Serialize(dict);

            PlayerPrefs.SetString(StoragePrefsKey, json);

            Debug.Log(json);
        }

        public bool GetOfferShowState(int id)
        {
            // For id 3 the mask is 1 << 3 = 8, so a stored value of 9 gives 9 & 8 = 8, and the
            // offer counts as shown.
            return (ShowedOffers & (1 << id)) > 0;
        }

        public void SetOfferShowState(int id, bool value)
        {
            if (value)
            {
                ShowedOffers |= (1 << id);
            }
            else
            {
                ShowedOffers &= ~(1 << id);
            }
        }

        /// <summary>
        /// A missing key leaves its property at its current value. Convert.ToInt32 accepts whatever
        /// numeric type the JSON parser produced.
        /// </summary>
        private void ParseDictionary(Dictionary<string, object> dictionary)
        {
            object temp;
            if (dictionary.TryGetValue("ShowedOffers", out temp))
            {
                ShowedOffers = Convert.ToInt32(temp);
            }

            if (dictionary.TryGetValue("LastNumberLaunch", out temp))
            {
                LastNumberLaunch = Convert.ToInt32(temp);
            }

            if (dictionary.TryGetValue("LastTotalTime", out temp))
            {
                LastTotalTime = Convert.ToInt32(temp);
            }
        }

        /// <summary>
        /// Only updates memory; call Save to persist these values.
        /// </summary>
        public void SetLastShow(int numberLaunch, int totalTime)
        {
            LastNumberLaunch = numberLaunch;
            LastTotalTime = totalTime;
        }
    }
}
