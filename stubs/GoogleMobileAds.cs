// Plain stand-in for the ad service's plug-in (the service is not rebuilt): Show prints
// `banner <adUnitId> <size> <position>` where the banner would appear.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum AdPosition { Top }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public sealed class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { }

        public void Show() { Host.Out.WriteLine("banner " + adUnitId + " " + size + " " + position); }
    }
}
