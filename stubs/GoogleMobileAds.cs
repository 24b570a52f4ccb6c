// Stand-in for the Google Mobile Ads SDK (banner ads; an ad service is not rebuilt): the banner
// prints when it shows and when it is removed.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        private readonly string name;
        private AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
        public static readonly AdSize SmartBanner = new AdSize("smart banner");
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.size = size; this.position = position; }
        public void LoadAd(AdRequest request) { Debug.Log("[banner] " + size + " ad shows at the " + position); }
        public void Destroy() { Debug.Log("[banner] removed"); }
    }
}

namespace GoogleMobileAds.Common
{
    // GlobalData imports this namespace; it calls nothing in it.
    internal static class Namespace { }
}
