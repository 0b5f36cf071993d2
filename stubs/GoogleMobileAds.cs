// Stand-in for the Google Mobile Ads plug-in: no ad service is reached. Every request fills at
// once; Show prints what is shown and raises what a viewer who watches to the end causes, and the
// ad is not loaded again until the next request. MobileAds.noFill (not the plug-in's) lets a test
// have every request stay unloaded and raise nothing.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool noFill;
        public static void Initialize(string appId) => Console.WriteLine("Ads: initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Bottom }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class Reward : EventArgs { }

    public class BannerView
    {
        AdPosition position;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }
        public void LoadAd(AdRequest request)
        {
            if (!MobileAds.noFill) Console.WriteLine("Ads: banner loaded at " + position);
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request)
        {
            loaded = !MobileAds.noFill;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Ads: interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = !MobileAds.noFill; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Ads: rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
