// Stand-in for the Chartboost SDK (interstitial ads; an ad service is not rebuilt). The host places
// the Chartboost object in the boot scene, as the SDK's own object is. An interstitial stays on
// screen until the user closes it (CloseInterstitial, the start's `closead`).
// Setting: CHARTBOOST_OFFLINE=1 makes the ad network unreachable (init fails, nothing caches).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        private readonly string name;
        private CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }

        public static readonly CBLocation GameOver = new CBLocation("Game Over");
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        public static readonly CBLocation GameScreen = new CBLocation("Game Screen");
        public static readonly CBLocation Default = new CBLocation("Default");
    }

    public class Chartboost : MonoBehaviour
    {
        public static event Action<bool> didInitialize;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;

        private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
        private static CBLocation showing;

        private static bool Offline { get { return Environment.GetEnvironmentVariable("CHARTBOOST_OFFLINE") == "1"; } }

        void Start() { StartCoroutine(Initialize()); }

        private IEnumerator Initialize()
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log(Offline ? "[chartboost] init failed: no network" : "[chartboost] initialized");
            if (didInitialize != null) didInitialize(!Offline);
        }

        public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

        public static void cacheInterstitial(CBLocation location)
        {
            if (!Offline) cached.Add(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Contains(location) || showing != null) return;
            if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
            cached.Remove(location);
            showing = location;
            Debug.Log("[chartboost] interstitial ad on screen (" + location + ")");
            if (didDisplayInterstitial != null) didDisplayInterstitial(location);
        }

        public static bool IsShowingInterstitial { get { return showing != null; } }

        /// <summary>The user closes the interstitial on screen.</summary>
        public static void CloseInterstitial()
        {
            CBLocation location = showing;
            if (location == null) return;
            showing = null;
            Debug.Log("[chartboost] interstitial ad closed");
            if (didCloseInterstitial != null) didCloseInterstitial(location);
            if (didDismissInterstitial != null) didDismissInterstitial(location);
        }
    }
}
