/*
 * Decides when to show Chartboost interstitial ads at three named places. InitService initializes
 * Chartboost with the Android key pair and computes AdsEnabled. It then caches every interstitial,
 * loads each place's persisted counter and relays reward-video close events. An ad shows only if
 * the service is not the fake one, ads are enabled, the interstitial is cached, and that place's
 * counter reaches AD_THRESHOLD. Counters and the games-played total live in PlayerPrefs under
 * GAMES_REQUIRED_PREF plus an index, where -1 holds games played. RecordPlay increments that total
 * and recomputes AdsEnabled.
 */
using UnityEngine;
using System.Collections.Generic;
using RALRENOR.Framework;

public class PugAdManager : AutoInitService
{
    private readonly string IOS_APP_KEY       = "YOUR_IOS_APP_KEY";
    private readonly string IOS_APP_SECRET    = "YOUR_IOS_APP_SECRET";
    private readonly string ANDROID_APP_KEY = "YOUR_ANDROID_APP_KEY";
    private readonly string ANDROID_APP_SECRET = "YOUR_ANDROID_APP_SECRET";

    /// <summary>
    /// These three indexes select both an INTERSTITIAL_ADS name and the matching m_adCounter slot,
    /// so their order must stay aligned.
    /// </summary>
    private int CHARTBOOST_PLAY_BUTTON  = 0;
    private int GAMES_REQUIRED_FOR_ADS  = 3;
    private readonly string GAMES_REQUIRED_PREF  = "PugRandomNumberGenKey";
    /// <summary>
    /// Filled by CacheAllAds in INTERSTITIAL_ADS order, one counter per place.
    /// </summary>
    private List<int> m_adCounter       = new List<int>();
    /// <summary>
    /// With a default stored count of 1, the first eligible request makes it 2 and shows an ad,
    /// then resets to 0. After that an ad shows on every second eligible request.
    /// </summary>
    private int AD_THRESHOLD            = 2;
    private string[] INTERSTITIAL_ADS   = new string[] { "PlayButton_Pressed" , "Exit_Store" , "Exit_Results" };
    private int CHARTBOOST_EXIT_STORE   = 1;
    private int CHARTBOOST_EXIT_RESULTS = 2;

    public event System.Action CloseRewardVideoEvent;

    public bool isPremiumUser
    {
        set
        {
            // Stored as 1 or 0, and AdsEnabled does not change until DetermineIfAdsAreEnabled runs
            // again.
            PlayerPrefs.SetInt("isPremiumUser", value ? 1 : 0);
        }
        get
        {
            // A 1.0 player who paid is upgraded to a save marked noAdvertising.
            return PlayerPrefs.GetInt("isPremiumUser", 0) == 1 || ServiceLocator.Get.GetService<SaveService>().data.noAdvertising;
        }
    }

    /// <summary>
    /// isPremiumUser reads SaveService through the locator, so that service must be available when
    /// this runs.
    /// </summary>
    public void InitService(ServiceLocator serviceLocator)
    {
        InitChartboostService();

        DetermineIfAdsAreEnabled();
        CacheAllAds();
        ChartboostService.CloseRewardVideoEvent += OnCloseRewardVideo;
    }
/// <summary>
/// Relays Chartboost's close event to this class's subscribers, if any.
/// </summary>
private void OnCloseRewardVideo()
{
    if (this.CloseRewardVideoEvent != null)
    {
        this.CloseRewardVideoEvent();
    }
}
    #region Public Interface
    public bool ShowAd_PlayButton() //CHARTBOOST_PLAY_BUTTON
    {
        return ShowAdFor(CHARTBOOST_PLAY_BUTTON);
    }

    public bool ShowAd_ExitStore()  //CHARTBOOST_EXIT_STORE
    {
        return ShowAdFor( CHARTBOOST_EXIT_STORE );
    }

    public bool ShowAd_ExitTally()  //CHARTBOOST_EXIT_RESULTS
    {
        return ShowAdFor(CHARTBOOST_EXIT_RESULTS);
    }

    public void RecordPlay()
    {
        IncrementPrefValue();
        DetermineIfAdsAreEnabled();
    }
    #endregion

    /// <summary>
    /// The counter advances only when ads are enabled and the interstitial is cached, because
    /// &amp;&amp; stops at the first false.
    /// </summary>
    private bool ShowAdFor( int index )
    {
        if ((ChartboostService is RALRENOR.Framework.FakeChartboostService))
        {
            return false;
        }
        if (AdsEnabled && ChartboostService.HasInterstitial(INTERSTITIAL_ADS[index]) && CheckAdCounter(index))
        {
            ChartboostService.ShowInterstitial(INTERSTITIAL_ADS[index]);
            return true;
        }

        return false;
    }
    private bool CheckAdCounter( int index )
    {
        // An index past the counters, for example one used before CacheAllAds ran, only logs an
        // error and shows no ad.
        if(index < m_adCounter.Count)
        {
            m_adCounter[index]++;
            if( m_adCounter[index] >= AD_THRESHOLD )
            {
                m_adCounter[index] = 0;
                SetPrefValue(index , 0);
                return true;
            }
            SetPrefValue(index , m_adCounter[index]);
        }
        else
        {
            Debug.LogError( this.GetType() + "::CheckAdCounter() - index out of range - " + index + " >= " + m_adCounter.Count );
        }
        
        return false;
    }

    /// <summary>
    /// Example: index 2 reads key GAMES_REQUIRED_PREF + "2"; index -1 reads GAMES_REQUIRED_PREF +
    /// "-1".
    /// </summary>
    private int GetPrefValue( int indexKey , int defaultValue )
    {
        return PlayerPrefs.GetInt(GAMES_REQUIRED_PREF + indexKey.ToString(), defaultValue);
    }
    private void SetPrefValue( int indexKey , int newValue )
    {
        PlayerPrefs.SetInt(GAMES_REQUIRED_PREF + indexKey.ToString(), newValue);
    }
    private void IncrementPrefValue()
    {
        int gamesValue = GetPrefValue( -1 , 0);
        gamesValue++;
        SetPrefValue(-1 , gamesValue);
    }

    private void CacheAllAds()
    {
        for (int i = 0; i < INTERSTITIAL_ADS.Length; i++)
        {
            ChartboostService.CacheInterstitial(INTERSTITIAL_ADS[i]);
            // An unseen place starts at 1, so its first eligible request shows an ad.
            m_adCounter.Add(GetPrefValue(i , 1));
        }
    }

    private void DetermineIfAdsAreEnabled()
    {
        int gamesPlayed = GetPrefValue(-1 , 0);
        // A negative stored count is replaced by Random.Range(3, 60), which excludes 60. That is
        // at least GAMES_REQUIRED_FOR_ADS, so ads turn on at once.
        if( gamesPlayed < 0  )
        {
            gamesPlayed = Random.Range(GAMES_REQUIRED_FOR_ADS, GAMES_REQUIRED_FOR_ADS * 20);
            SetPrefValue( -1 , gamesPlayed );
        }

        // Example: 2 games stored gives false; after RecordPlay makes it 3, it gives true unless
        // the user is premium.
        AdsEnabled = gamesPlayed >= GAMES_REQUIRED_FOR_ADS && !isPremiumUser;
    }


    #region Properties
    /// <summary>
    /// Starts true, but InitService overwrites it before any ad request.
    /// </summary>
    bool m_adsEnabled = true;
    bool AdsEnabled
    {
        set{
            m_adsEnabled = value;
        }
        get{
            return m_adsEnabled;        
        }
    }
    #endregion

    private void InitChartboostService()
    {
        bool UseAutoCacheOnStart = false;
        ChartboostService.Init(ANDROID_APP_KEY, ANDROID_APP_SECRET, UseAutoCacheOnStart);
    }
    /// <summary>
    /// Created on first access; the same instance is reused afterwards.
    /// </summary>
    private RALRENOR.Framework.IChartboostService ChartboostService
    {
        get
        {
            if (m_chartboostService == null) { m_chartboostService = new BaseChartboostService(); }
            return m_chartboostService;
        }
    }
    RALRENOR.Framework.IChartboostService m_chartboostService;
}
