/*
 * Assigns and remembers the player's group for each A/B test, keeping the list as JSON in
 * PlayerPrefs. Load must run before GetGroupOrCreateNew. That method returns a stored group or
 * draws a new one, records it, sends an A/B test start analytics event and saves right away. As a
 * result, each test's group is drawn and reported only once per stored data.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using LitJson;
using UnityEngine;

namespace ShooterEngine.General.ABTests.Implementations
{
    public class ABTestsGroupsStorage: Interfaces.IABTestsGroupsStorage
    {
        private const string ABTestsGroupsKey = "ABTestsGroups";
        private const int PlayersGroupsCount = 2; //A and B

        private readonly IAnalyticsEvents _analyticsEvents;
        
        private IList<Data.ABTestGroupData> _groupsData;
        
        public ABTestsGroupsStorage(IAnalyticsEvents analyticsEvents)
        {
            _analyticsEvents = analyticsEvents;
        }

        public void Load()
        {
            string abTestsJson = PlayerPrefs.GetString(ABTestsGroupsKey, string.Empty);

            if (string.IsNullOrEmpty(abTestsJson))
            {
                _groupsData = new List<Data.ABTestGroupData>();
            }
            else
            {
                // Groups read from PlayerPrefs carry over from earlier sessions, so a player keeps
                // the same group after a restart.
                _groupsData = JsonMapper.ToObject<List<Data.ABTestGroupData>>(abTestsJson);
            }
        }

        public int GetGroupOrCreateNew(Enums.EABTestType testType)
        {
            int count = PlayersGroupsCount;
            
            int testId = (int) testType;

            var groupData = _groupsData.FirstOrDefault(d => d.Id == testId);

            if (groupData != null)
            {
                return groupData.GroupValue;
            }

            // Unity's integer Random.Range excludes the upper bound, so with a count of 2 the
            // group is 0 or 1.
            int groupValue = Random.Range(0, count);
            
            var newGroupData = new Data.ABTestGroupData()
            {
                Id = (int) testType,
                GroupValue = groupValue
            };
            
            _groupsData.Add(newGroupData);

            // Sent only when a group is first assigned, never for groups read from storage.
            _analyticsEvents.SendEventABTestStart(testType, groupValue);
            
            Save();
            
            return groupValue;
        }
        
        private void Save()
        {
            // Writes the whole list under one key on every save.
            string abTestsJson = JsonMapper.ToJson(_groupsData);
            
            PlayerPrefs.SetString(ABTestsGroupsKey, abTestsJson);
        }
    }
}
