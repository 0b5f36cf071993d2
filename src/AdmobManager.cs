/*
 * Runs the game's AdMob banner, interstitial and rewarded-video ads from one object that survives
 * scene loads. On the first Start it initializes the SDK, creates the ad objects and subscribes
 * their handlers in InitView, and then requests one ad of each kind. Interstitials are requested
 * again after closing. Rewarded videos are requested again after failing or closing. A reward is
 * paid out only if the rewarded event set a flag before the close event, after which a coroutine
 * hands it to whichever popup the caller stored for the chosen rewardType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GMAPI = GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene reloads: once set, the Start of any later AdmobManager skips
    /// all setup, and Instance keeps pointing at the first one.
    /// </summary>
    private static bool bIsHaveUsed = false;

    private string appId;
    private string bannerId;
    private string interstitialId;
    private string rewardvideoId;

    public BannerView bannerView;
    public InterstitialAd interstitialView;
    public RewardBasedVideoAd rewardVideoView;

    public static AdmobManager Instance;

    /// <summary>
    /// Set by the rewarded event and read after the video closes, so a video closed early grants
    /// nothing.
    /// </summary>
    bool bIsReward;
    [HideInInspector]
    public WatchVideoRewardType rewardType;
    [HideInInspector]
    public UILosePopup uiLoseScript;
    [HideInInspector]
    public LifePopup lifeScript;
    [HideInInspector]
    public FortuneWheelManager fortuneWheelScript;
    [HideInInspector]
    public StarPopup starPopup;

    //播放不到视频的提示
    public GameObject watchVedioTip;          

    //每3次弹出一次插页
    private int iInAdCount = 0;

    void Start()
    {
        if (!bIsHaveUsed)
        {
            //让gameobject不被销毁，如果执行到Start的话，证明是第一次构建Gameobject
            GameObject.DontDestroyOnLoad(gameObject);
            bIsHaveUsed = true;

            Instance = this;
            appId = "ca-app-pub-0000000000000000~0000000000";
            bannerId = "ca-app-pub-0000000000000000/0000000001";
            interstitialId = "ca-app-pub-0000000000000000/0000000002";
            rewardvideoId = "ca-app-pub-0000000000000000/0000000003";

            //初始化广告app
            MobileAds.Initialize(appId);
            //初始化广告视屏对象、监听事件
            InitView();
            //请求banner广告
            RequestBanner();
            //请求插页广告
            RequestInterstitial();
            //请求视频广告
            RequestRewardBasedVideo();            
        }
    }

    #region InitView
    //初始化视图
    void InitView()
    {
        //需要加载的广告id
        bannerView = new GMAPI.BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
        // The banner handlers are empty, so a banner that fails to load is not requested again.
        bannerView.OnAdFailedToLoad += HandleOnBannerAdFailedToLoad;
        bannerView.OnAdOpening += HandleOnBannerAdOpened;

        //插页广告
        interstitialView = new GMAPI.InterstitialAd(interstitialId);
        interstitialView.OnAdLoaded += HandleOnInterstitialAdLoaded;
        interstitialView.OnAdFailedToLoad += HandleOnInterstitialAdFailedToLoad;
        interstitialView.OnAdClosed += HandleOnInterstitialAdClosed;

        //激励视频广告
        rewardVideoView = RewardBasedVideoAd.Instance;
        rewardVideoView.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardVideoView.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardVideoView.OnAdClosed += HandleRewardBasedVideoClosed; 
    }
    #endregion

    #region Banner
    void RequestBanner()
    {
        //请求加载banner广告
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    public void HandleOnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }
    private void HandleOnBannerAdOpened(object sender, System.EventArgs args)
    {
    }
    #endregion

    #region Interstitial
    void RequestInterstitial()
    {
        //请求加载插页类型广告
        AdRequest request = new AdRequest.Builder().Build();
        interstitialView.LoadAd(request);
    }
    public void HandleOnInterstitialAdLoaded(object sender, System.EventArgs args)
    {
    }
    public void HandleOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }
    public void HandleOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        // Loads the next interstitial as soon as one closes, so a later ShowInterstitialAds can
        // find it ready.
        RequestInterstitial();
    }

    //展示插页广告
    public void ShowInterstitialAds()
    {
        //每3次进入一次方法，弹出插页
        iInAdCount++;
        // Shows only on the third or later call with an ad ready. For example, calls 1 and 2 skip,
        // and call 3 shows and resets the count to 0. If no ad is loaded on call 3, the count
        // keeps rising and the next call that finds an ad ready shows it.
        if (interstitialView.IsLoaded() && iInAdCount >= 3)
        {
            iInAdCount = 0;
            interstitialView.Show();           
        }
        else
        {
            //如果没有加载成功，那么开始重新加载广告
            RequestInterstitial();
        }
    }
    #endregion

    #region Video
    void RequestRewardBasedVideo()
    {
        //请求加载视频广告
        AdRequest request = new AdRequest.Builder().Build();
        rewardVideoView.LoadAd(request, rewardvideoId);
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries at once on every failed load, with no delay or limit.
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// 用户关闭视频后，协程调用奖励发放方法
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // The next video is requested before the reward is handed out, so one is loading while the
        // reward popup plays.
        RequestRewardBasedVideo();

        StartCoroutine(GetReward());
    }
    IEnumerator GetReward()
    {
        // The short wait lets the rewarded event, which sets bIsReward, arrive before the flag is
        // checked.
        yield return new WaitForSeconds(0.6f);

        //观看类型
        if (bIsReward)
        {
            if (rewardType == WatchVideoRewardType.GetCoin)
            {
                ShopManager.instance.GetVedioRewardCall();
            }
            if (rewardType == WatchVideoRewardType.SkipLevel)
            {
                if (uiLoseScript != null)
                {
                    uiLoseScript.GetVedioRewardCall();
                }
                // The popup reference is cleared even when it was already null, so a stale popup
                // from an earlier video is not rewarded again.
                uiLoseScript = null;
            }
            if (rewardType == WatchVideoRewardType.GetPlayCount)
            {
                if (lifeScript != null)
                {
                    lifeScript.GetVedioRewardCall();
                }
                lifeScript = null;
            }
            if (rewardType == WatchVideoRewardType.GetTurnWheelCount)
            {
                if (fortuneWheelScript != null)
                {
                    fortuneWheelScript.AdTurnWheel();
                }
                fortuneWheelScript = null;
            }
            if (rewardType == WatchVideoRewardType.DoubleReward)
            {
                if (starPopup != null)
                {
                    starPopup.GetDoubleReward();
                }
                starPopup = null;
            }
            // Resetting the flag means the next video's close grants nothing unless that video
            // also fires the rewarded event.
            bIsReward = false;
        }
    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        bIsReward = true;
    }
    /// <summary>
    /// 展示视频广告
    /// </summary>
    public void ShowRewardvideoAds()
    {
        //加载成功，开始展示视频
        if (rewardVideoView.IsLoaded())
        {
            //视频完成
            Umeng.Analytics.Event("videofinish");

            rewardVideoView.Show();
        }
        else
        {
            //如果没有成功加载视频，则提示没有观看成功
            GameObject newGo = Instantiate(watchVedioTip);
            // The tip is parented to the object named "Canvas" with its local scale reset. If no
            // such object exists, the tip stays at the scene root.
            GameObject canvasGo = GameObject.Find("Canvas");
            Canvas tempCanvas = canvasGo != null ? canvasGo.GetComponent<Canvas>() : null;
            if (tempCanvas != null)
            {
                newGo.transform.SetParent(tempCanvas.transform, false);
                newGo.transform.localScale = Vector3.one;
            }
        }
    }
    #endregion
}
/// <summary>
/// Chooses which receiver GetReward calls; GetCoin goes to the shop singleton instead of a stored
/// field.
/// </summary>
public enum WatchVideoRewardType
{
    GetCoin,
    SkipLevel,
    GetPlayCount,
    GetTurnWheelCount,
    DoubleReward,
};
