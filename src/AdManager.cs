using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    private static AdManager m_Instance;

    public static AdManager Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType<AdManager>();
            }
            return m_Instance;
        }
    }

    public static event Action<VideoAdType> VideoAdFinishEvent;

    private VideoAdType videoAdType;

    private InterstitialAd m_Interstitial;

    [SerializeField] private int m_MaxAd;
    private int m_CurrentAd;
    [SerializeField] private bool m_IsTestAds;

    private void Awake()
    {
        if (!m_Instance)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        RequestVideoAd();
        RequestInterstitial();
    }

    private void RequestVideoAd()
    {
        string gameId = "YOUR_UNITY_ADS_GAME_ID";

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, m_IsTestAds);
        }
    }

    public void ShowRewardAd(VideoAdType videoAdType)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = AdCallBackHandler };
            this.videoAdType = videoAdType;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void AdCallBackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (VideoAdFinishEvent != null)
                {
                    VideoAdFinishEvent(videoAdType);
                }
                break;
        }
    }

    public void ShowVideoAd()
    {
        if (Advertisement.IsReady() && PlayerManager.Instance.playerData.memberType == MemberType.Normal)
        {
            Advertisement.Show();
        }
    }

    private void RequestInterstitial()
    {
        #if UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        #elif UNITY_IPHONE
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        #else
        string adUnitId = "unexpected_platform";
        #endif

        this.m_Interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        m_Interstitial.LoadAd(request);
        m_Interstitial.OnAdClosed += HandleInterstitialClosed;
    }

    public void ShowInterstitialAd()
    {
        if (PlayerManager.Instance.playerData.memberType == MemberType.Normal)
        {
            if (m_CurrentAd == m_MaxAd)
            {
                m_CurrentAd = 0;
                return;
            }
            m_CurrentAd++;
            if (this.m_Interstitial.IsLoaded())
            {
                this.m_Interstitial.Show();
                return;
            }

            AdRequest request = new AdRequest.Builder().Build();
            m_Interstitial.LoadAd(request);
        }
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        AdRequest request = new AdRequest.Builder().Build();
        m_Interstitial.LoadAd(request);
    }
}
