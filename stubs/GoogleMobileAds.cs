// Plain stand-in for the ad service's plug-in (the service is not rebuilt): Show prints
// `banner <adUnitId> <size> <position>` where the banner would appear.
using System.Collections.Generic;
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
        readonly List<string> testDevices;
        AdRequest(List<string> testDevices) { this.testDevices = testDevices; }

        public sealed class Builder
        {
            readonly List<string> testDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(testDevices); }
        }
    }

    public sealed class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        AdRequest request;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { this.request = request; }

        public void Show() { Host.Out.WriteLine("banner " + adUnitId + " " + size + " " + position); }
    }
}
