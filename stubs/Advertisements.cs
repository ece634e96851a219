// Stand-in for the ad service (UnityEngine.Advertisements): every placement is ready, a shown ad
// prints "ad: <placement>" and reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
