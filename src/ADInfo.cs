using UnityEngine;

/// <summary>
/// Holds the ad ids per platform, loaded from a Resources asset named "ADInfo".
/// </summary>
public class ADInfo : ScriptableObject
{
    static ADInfo instance;
    public static ADInfo Instance
    {
        get
        {
            // Loaded on first use. If no such asset exists, Resources.Load returns null and every
            // later access tries again.
            if (instance == null)
            {
                instance = Resources.Load<ADInfo>("ADInfo");
            }
            return instance;
        }
    }

    /// <summary>
    /// Unity Ads game ids. Unity_Ad_GameId below returns the iOS one in an iOS build.
    /// </summary>
    [SerializeField] public string Unity_Ad_GameId_Android;
    [SerializeField] public string Unity_Ad_GameId_IOS;


    [Space(10)]
    [SerializeField] private string TT_AppName_Android;
    [SerializeField] private string TT_AdId_Android;

    [SerializeField] private string TT_BannerCodeID_Android;
    [SerializeField] private string TT_CubeCodeID_Android;
    [SerializeField] private string TT_InterteristalCodeID_Android;
    [SerializeField] private string TT_FullScreenVideoCodeID_Android;
    [SerializeField] private string TT_RewardVideoCodeID_Android;



    /// <summary>
    /// The iOS fields are serialized for the inspector, but no getter below reads them.
    /// </summary>
    [Space(10)]
    [SerializeField] private string TT_AppName_IOS;
    [SerializeField] private string TT_AdId_IOS;

    [SerializeField] private string TT_BannerCodeID_IOS;
    [SerializeField] private string TT_CubeCodeID_IOS;
    [SerializeField] private string TT_InterteristalCodeID_IOS;
    [SerializeField] private string TT_FullScreenVideoCodeID_IOS;
    [SerializeField] private string TT_RewardVideoCodeID_IOS;



    [Space(20)]
    [SerializeField] private string GoogleAD_appId_Android;
    [SerializeField] private string GoogleAD_adUnitId_Banner_Android;
    [SerializeField] private string GoogleAD_adUnitId_Interstitial_Android;
    [SerializeField] private string GoogleAD_adUnitId_RewardVideo_Android;



    [Space(10)]
    [SerializeField] private string GoogleAD_appId_IOS;
    [SerializeField] private string GoogleAD_adUnitId_Banner_IOS;
    [SerializeField] private string GoogleAD_adUnitId_Interstitial_IOS;
    [SerializeField] private string GoogleAD_adUnitId_RewardVideo_IOS;



    /// <summary>
    /// The TT getters return the Android field on every platform; the Google ones and
    /// Unity_Ad_GameId return the iOS field in an iOS build.
    /// </summary>
    public string TT_AppName
    {
        get
        {
            return TT_AppName_Android;
        }
    }

    public string TT_AdId
    {
        get
        {
            return TT_AdId_Android;
        }
    }

    public string TT_BannerCodeID
    {
        get
        {
            return TT_BannerCodeID_Android;
        }
    }

    public string TT_CubeCodeID
    {

        get
        {
            return TT_CubeCodeID_Android;
        }
    }

    public string TT_InterteristalCodeID
    {
        get
        {
            return TT_InterteristalCodeID_Android;
        }
    }

    public string TT_FullScreenVideoCodeID
    {
        get
        {
            return TT_FullScreenVideoCodeID_Android;
        }
    }

    public string TT_RewardVideoCodeID
    {
        get
        {
            return TT_RewardVideoCodeID_Android;
        }
    }

    public string GoogleAD_appId
    {
        get
        {
#if UNITY_IOS
            return GoogleAD_appId_IOS;
#else
            return GoogleAD_appId_Android;
#endif
        }
    }

    public string GoogleAD_adUnitId_Banner
    {
        get
        {
#if UNITY_IOS
            return GoogleAD_adUnitId_Banner_IOS;
#else
            return GoogleAD_adUnitId_Banner_Android;
#endif
        }
    }

    public string GoogleAD_adUnitId_Interstitial
    {
        get
        {
#if UNITY_IOS
            return GoogleAD_adUnitId_Interstitial_IOS;
#else
            return GoogleAD_adUnitId_Interstitial_Android;
#endif
        }
    }

    public string GoogleAD_adUnitId_RewardVideo
    {
        get
        {
#if UNITY_IOS
            return GoogleAD_adUnitId_RewardVideo_IOS;
#else
            return GoogleAD_adUnitId_RewardVideo_Android;
#endif
        }
    }

    /// <summary>
    /// ADManager.Init passes this value to Advertisement.Initialize.
    /// </summary>
    public string Unity_Ad_GameId
    {

        get
        {
#if UNITY_IOS
            return Unity_Ad_GameId_IOS;
#else
            return Unity_Ad_GameId_Android;
#endif
        }
    }
}
