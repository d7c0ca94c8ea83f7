/*
 * Decides when game flow asks for an interstitial: OnGameStart and OnGameEnd each bump a counter
 * and, unless told not to, call CheckToShowInterstitial, which hands the request to AdHelper once
 * a Firebase remote flag allows it and both counters have reached their thresholds. A successful
 * close is counted through UserPropertiesTracker.
 */
using UnityEngine;
using Evvezo.Utils;

/// <summary>
/// +Check rule interstitial
/// +Call interstitial
/// +RemoteConfig interstitial
/// </summary>
[RequireComponent(typeof(GlobalData))]
public class InterstitialManager : MonoBehaviour
{
    /// <summary>
    /// Thresholds the counters must reach; the counters are never reset, so once both are met every
    /// later start or end requests a show.
    /// </summary>
    [SerializeField]
    private int requireGameStart = 3;
    [SerializeField]
    private int requireGameEnd = 3;


    private static InterstitialManager instance;

    public static InterstitialManager Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("InterstitialManager instance is null, is this an error?");
            }

            return instance;
        }
    }

    private bool initialized;

    private int curGameStart;
    private int curGameEnd;
    /// <summary>
    /// Defaults to true, so interstitials are allowed until a remote fetch returns another value;
    /// each fetch overwrites it.
    /// </summary>
    private bool isRemoteEnableInterstitial = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (this != instance)
        {
            // Removes only the duplicate component, not its GameObject.
            Destroy(this);
        }
    }

    void Start()
    {
        this.Initialize();
    }
    /// <summary>
    /// The event is static: subscribing on enable and removing on disable keeps a disabled manager
    /// from receiving fetch results.
    /// </summary>
    void OnEnable()
    {
        FirebaseManager.OnRemoteFetchComplete += OnRemoteFetchComplete;
    }

    void OnDisable()
    {
        FirebaseManager.OnRemoteFetchComplete -= OnRemoteFetchComplete;
    }

    private void OnRemoteFetchComplete()
    {
        isRemoteEnableInterstitial = SingletonMono<FirebaseManager>.instance.GetBoolValueRemoteConfig("IsInterstitialEnable");
        Development.Log(name + " OnRemoteFetchComplete : " + isRemoteEnableInterstitial);
    }

    private void Initialize()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
    }

    private bool IsAbleToShowInterstitial()
    {
        if (!isRemoteEnableInterstitial)
        {
            return false;
        }

        // With both thresholds at 3, the sequence start, end, start, end, start leaves 3 starts
        // and 2 ends, so nothing shows; the third end brings both to 3 and requests an
        // interstitial.
        if(curGameEnd < requireGameEnd || curGameStart < requireGameStart)
        {
            return false;
        }

        return true;
    }

    private bool CheckToShowInterstitial()
    {
        if (IsAbleToShowInterstitial() && IsValidGameMode())
        {
            AdHelper.Instance.ShowInterstitial(OnInterstitalSuccess);
            return true;
        }

        return false;
    }

    private void OnInterstitalSuccess()
    {
        UserPropertiesTracker.Instance.AddInterstitialCount();
    }


    private bool IsValidGameMode()
    {
        return true;
    }

    /// <summary>
    /// IsCanShowAds : ignore show ads 
    /// </summary>
    /// <param name="isCanShowAds"></param>
    public void OnGameStart(bool isCanShowAds = true)
    {
        curGameStart++;
        Development.Log(name + " OnGameStart : " + curGameStart);
        if (isCanShowAds)
        {
            this.CheckToShowInterstitial();
        }
    }

    /// <summary>
    /// IsCanShowAds : ignore show ads , maybe show popup -> call with param false 
    /// </summary>
    /// <param name="isCanShowAds"></param>
    public void OnGameEnd(bool isCanShowAds = true)
    {
        curGameEnd++;
        Development.Log(name + " OnGameEnd : " + curGameEnd);
        if (isCanShowAds)
        {
            this.CheckToShowInterstitial();
        }
    }
}
