// Stand-in for Google's mobile ads plug-in: ads are printed instead of shown, and an interstitial closes at once.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public static class AdLog
    {
        public static void Print(string adEvent) => Console.WriteLine("ad: " + adEvent);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

        public void LoadAd(AdRequest request) => AdLog.Print("banner shows at the " + position.ToString().ToLowerInvariant());
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>
        /// Here the ad loads at once and IsLoaded is true straight away, whereas the real plug-in
        /// loads it in the background.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            AdLog.Print("interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        // The player closes it at once.
        public void Show()
        {
            AdLog.Print("interstitial shows");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }
}
