/*
 * Loads one rewarded video and one interstitial ad at start, then shows them when the game's
 * buttons ask. When the rewarded video closes, GameManager revives the ball if a reward was
 * granted and ends the run if not. A flag set by the reward event carries that outcome to the
 * close handler. The video path needs the video to be loaded; otherwise the interstitial is shown
 * if it is ready, and if neither is loaded nothing happens.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobScript : MonoBehaviour {

    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    /// <summary>
    /// Written only by the reward handler and read by the close handler; it starts false.
    /// </summary>
    private bool IsRewarderd = false;


    // Use this for initialization
    void Start()
    {
        RequestRewardBasedVideo();
        RequestInterstitial();
    }

    private void RequestRewardBasedVideo()
    {
        string RewardedAdId = "YOUR_REWARDED_AD_UNIT_ID"; //Main Key Rewarded
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, RewardedAdId);
    }

    private void RequestInterstitial()
    {
        string InterstitialAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID"; //Main Key Insterstitial
        interstitial = new InterstitialAd(InterstitialAdId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void ShowJustBigAD()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowVideoOrBigAD()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // The handlers are attached just before Show so that closing the video decides between
            // ReviveBall and DeathNow; the interstitial branch attaches no handler.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdRewarded += HandeRewardedVideo;
            rewardBasedVideo.Show();
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    
    private void HandeRewardedVideo(object sender, Reward e)
    {
        IsRewarderd = true;
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
    {
        GetComponent<GameManager>().ShowRewardedVideodialouge(false);
        // By the time the video closes, the reward event has already set the flag if the player
        // earned it; otherwise it is still false and the run ends.
        if (IsRewarderd == true)
        {
            GetComponent<GameManager>().ReviveBall();
        }
        else
        {
            GetComponent<GameManager>().DeathNow();
        }
    }

    public bool IsVideoLoaded()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    void OnDestroy()
    {
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded -= HandeRewardedVideo;
        
    }
}
