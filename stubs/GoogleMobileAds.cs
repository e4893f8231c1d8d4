// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no ad service is reached. LoadAd makes
// an ad loaded; Show prints that it shows and uses it up. The rewarded video stands for its viewer
// too, who watches it to the end unless the host's SkipNext says otherwise.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("ads: interstitial shows");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        /// <summary>
        /// Host's side: the next viewer closes the video before its end.
        /// </summary>
        public static bool SkipNext;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine(SkipNext ? "ads: rewarded video shows, closed early" : "ads: rewarded video shows, watched to the end");
            if (!SkipNext)
            {
                OnAdRewarded?.Invoke(this, new Reward());
            }
            SkipNext = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
