// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; Show prints a
// line and reports the ad as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool isReady(string zone = null) { return initialized; }

        public static void Show(string zone, ShowOptions options)
        {
            Console.WriteLine("[ad] shown");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
