// Stand-in for Unity Ads: no ad network here. Every video is ready once the service is initialised
// and is watched to its end, unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>Stand-in only: a test may clear it, so that no video is ready.</summary>
        public static bool initialized;
        /// <summary>Stand-in only: what the next shown video reports.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool isSupported { get { return true; } }
        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady(string zoneId) { return initialized; }
        public static void Show(string zoneId, ShowOptions options) { options.resultCallback(result); }
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
