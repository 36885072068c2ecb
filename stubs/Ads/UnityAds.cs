// Stand-in for Unity Ads (UnityEngine.Advertisements), written from what src/ calls. Initializing with a game
// id makes the placements of a new Unity Ads project, video and rewardedVideo, ready a frame later; showing one
// prints a line, reports it finished, and uses it up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static readonly HashSet<string> ready = new HashSet<string>();

        /// <summary>A new SDK, as when the game is launched again.</summary>
        public static void Reset() => ready.Clear();

        public static void Initialize(string gameId, bool testMode) => Engine.Post(() =>
        {
            if (!string.IsNullOrEmpty(gameId))
                ready.UnionWith(new[] { "video", "rewardedVideo" });
        });

        public static bool IsReady(string placementId) => ready.Contains(placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var shown = ready.Remove(placementId);
            if (shown)
                Debug.Log("Unity Ads video " + placementId);
            showOptions.resultCallback?.Invoke(shown ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
