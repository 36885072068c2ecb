// Stand-in for the Chartboost plug-in, written from what src/ calls. The real plug-in reads its app id from
// the SDK's settings; this one from appId, which the start fills. Its object in the scene reports the SDK
// initialized on its first frame when it has the id; a cached rewarded video is used up when shown.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() => name;
    }

    public class Chartboost : MonoBehaviour
    {
        public static string appId;
        static bool cached;

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>A new SDK, as when the game is launched again.</summary>
        public static void Reset()
        {
            appId = null;
            cached = false;
            didInitialize = null;
            didCompleteRewardedVideo = null;
        }

        void Update()
        {
            enabled = false;
            if (!string.IsNullOrEmpty(appId))
                didInitialize?.Invoke(true);
        }

        public static void cacheRewardedVideo(CBLocation location) => Engine.Post(() => cached = !string.IsNullOrEmpty(appId));

        public static bool hasRewardedVideo(CBLocation location) => cached;

        public static void showRewardedVideo(CBLocation location)
        {
            if (!cached)
                return;
            cached = false;
            Debug.Log("Chartboost rewarded video " + location);
            didCompleteRewardedVideo?.Invoke(location, 1);
        }
    }
}
