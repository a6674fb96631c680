// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network, so no placement is ever ready and a
// show ends Failed; a test may call SetTestShowResult to make every placement ready and end shows with that result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static string _gameId;
        private static ShowResult? _testShowResult;

        public static void SetTestShowResult(ShowResult? result) => _testShowResult = result;

        public static void Initialize(string gameId) => _gameId = gameId;

        public static bool IsReady(string placementId) => _gameId != null && _testShowResult.HasValue;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(IsReady(placementId) ? _testShowResult.Value : ShowResult.Failed);
        }
    }
}
