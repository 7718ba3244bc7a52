// Stand-in for Unity Ads (UnityEngine.Monetization). No ad network is reached: a placement is ready one
// second of game time after Initialize with a game id, and showing it plays it to its end.
using System;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(Action<ShowResult> finished)
        {
            Console.WriteLine("Monetization: rewarded ad played to its end");
            finished(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        static float readyAt = float.MaxValue;

        public static void Initialize(string gameId, bool testMode)
        {
            readyAt = string.IsNullOrEmpty(gameId) ? float.MaxValue : Time.time + 1;
        }

        public static bool IsReady(string placementId) { return Time.time >= readyAt; }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return IsReady(placementId) ? new ShowAdPlacementContent() : null;
        }
    }
}
