/*
 * Static bridge between the game and the ElvoTro APSDK ad SDK, with a few direct calls into an
 * Android wrapper class. Init loads the MediationConfiguration asset, starts the SDK with its
 * KA_ID and creates one persistent GameObject. That object's component subscribes instance
 * handlers to the SDK's events while enabled. The handlers forward to public static callbacks, and
 * completion handlers given to ShowInterstitial and ShowRewardVideo are stored in static events
 * and cleared after the matching outcome. When GameMainLoop's ShowFakeAd is set, availability
 * checks report true and shows go to PseduoAd instead of the SDK.
 */
using System;
using ElvoTro;
using UnityEngine;
using Object = UnityEngine.Object;
using SortBook;
using AOT;
using System.Reflection;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Mediation : MonoBehaviour
{
    public static int RewardVideoCount = 0;
    /// <summary>
    /// Starts as an empty instance so config is not null before Init; GetProjectConfig replaces it
    /// with the loaded asset.
    /// </summary>
    public static MediationConfiguration config = ScriptableObject.CreateInstance<MediationConfiguration>();

    public static Action<bool> onSdkInit;
    public static Action onInterstitialLoaded;
    public static Action onInterstitialLoadFailed;
    public static Action onInterstitialPresented;
    public static Action onInterstitialClosed;

    public static Action onInterstitialClicked;//点击了展示广告
    public static Action onInterstitialClickClosed;//点击了展示广告关闭(不管展示的是插屏广告还是自己切图插屏广告被关掉就会回调)
    public static Action onRewardVideoLoaded;
    public static Action onRewardVideoLoadFailed;
    public static Action onRewardVideoPresented;
    public static Action onRewardVideoSkipped;
    public static Action onRewardVideoFinished;
    public static Action onSplashAdClicked;
    public static Action onSplashAdClosed;
    public static Action onSplashPresented;
    public static Action onSplashPresentFailed;
    public static Action onBannerLoaded;
    public static Action onBannerPresented;
    public static Action onNativeAdLoaded;
    public static Action onNativeAdClicked;
    public static event RewardVideoComplete onCompleteEvent;
    public static event RewardVideoComplete onInterstitialCompleteEvent;

    const string ObJ_NAME = "MEDIATION_UNDESTROY_GAMEOBJECT";

    private static AndroidJavaClass unityPlayer = null;
    private static AndroidJavaClass adUnityWrapper = null;
    const string Tag = "interstitial::";
    #region JavaInfo

    /// <summary>
    /// Creates the Java class handle on first use and reuses it after.
    /// </summary>
    static AndroidJavaClass getADUnityWrapper()
    {
        if (adUnityWrapper == null)
        {
            adUnityWrapper = new AndroidJavaClass("com.easy.ad.AdUnityWrapper");
        }
        return adUnityWrapper;
    }

    static AndroidJavaClass getUnityPlayer()
    {
        if (unityPlayer == null)
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        return unityPlayer;
    }

    /// <summary>
    /// Reads the UnityPlayer class's static currentActivity field on each call.
    /// </summary>
    static AndroidJavaObject getCurrentActivity()
    {
        AndroidJavaClass player = getUnityPlayer();
        AndroidJavaObject currentActivityObject = player.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivityObject;
    }

    #endregion

    void Awake()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Unity runs OnEnable from AddComponent in CreateDelegateObj, so the SDK events are hooked
    /// before Init returns; disabling the object unhooks them.
    /// </summary>
    private void OnEnable()
    {
        SetupDelegates();
    }

    void Update()
    {
    }

    private void OnDisable()
    {
        RemoveDelegates();
    }

    /// <summary>
    /// Call this once. The config is loaded first because APSDK.init needs KA_ID, and
    /// CreateDelegateObj throws if a Mediation object already exists. A missing config asset throws
    /// before the SDK is touched.
    /// </summary>
    public static void Init(string assetpath, Action<bool> callback)
    {
        if (callback != null)
            onSdkInit += callback;
        GetProjectConfig(assetpath);

        Debug.Log("KATracking  init!!!");
        Debug.Log($"config=={config}");
        Debug.Log("config id " + config.KA_ID);
        Debug.Log("config channel" + config.KA_CHANNEL);
        ElvoTro.APSDK.init(config.KA_ID);
        Debug.Log("KATracking has initialized!!!");

        CreateDelegateObj();
    }

    /// <summary>
    /// Neither of these is subscribed in SetupDelegates; each calls every callback added through
    /// Init, and those callbacks are never removed.
    /// </summary>
    public void OnSdkInitSucceed()
    {
        if (onSdkInit != null)
            onSdkInit(true);
    }

    public void OnSdkInitFailed()
    {
        if (onSdkInit != null)
            onSdkInit(false);
    }

    public static void InitInterstitial()
    {
        AndroidJavaClass wrapper = getADUnityWrapper();
        // Sends the interstitial position ID from the config, not a slot ID, to the wrapper.
        wrapper.CallStatic("initInterstitial", config.Position_ID_Interstitial);
    }

    public static void InitRewardVideo()
    {
        AndroidJavaClass wrapper = getADUnityWrapper();
        wrapper.CallStatic("initRewardVideo", config.Position_ID_RewardVideo);
    }

    public static void InitNativeAd()
    {
        AndroidJavaClass wrapper = getADUnityWrapper();
        wrapper.CallStatic("initNativeAd");
    }

    public void InitBanner()
    {

    }

    /// <summary>
    /// 插屏
    /// </summary>
    public static void LoadInterstitial(string slotID)
    {
        Debug.Log("loading interstitial ad; slot Id=="+slotID);
        GetMethodInfo();
        // The slot ID is passed through unchanged; this method does not read the config.
        APSDK.loadInterstitial(slotID);
    }

    public static bool IsInterstitialVisible(string slotID)
    {
        GetMethodInfo();
        if (GameMainLoop.Instance.ShowFakeAd)
        {
            return true;
        }
        // The availability query runs twice, once for the log and once for the result.
        Debug.Log(Tag+" IsInterstitialVisible::"+ APSDK.isInterstitialAvaliable(slotID));
        return APSDK.isInterstitialAvaliable(slotID);
    }

    /// <summary>
    /// 开屏
    /// </summary>
    public static void ShowSplash()
    {
        GetMethodInfo();
        // Splash and banner take their slot IDs from the config rather than from parameters.
        APSDK.showSplash(config.Slot_ID_Splash);
    }
    public static void ShowInterstitial(string slotID, RewardVideoComplete onInterstitialCompleted = null, Action showCallback = null)
    {
        EventPush.PushEvent("ShowInterstitial");
        EventPush.PushEventAdjust("n15tib");
        GetMethodInfo();
        // Completion handlers are added, so several can wait for the next dismiss; the show
        // callback instead replaces any previous one.
        if (onInterstitialCompleted != null)
            onInterstitialCompleteEvent += onInterstitialCompleted;
        if (showCallback != null)
            onInterstitialPresented = showCallback;

        if (GameMainLoop.Instance.ShowFakeAd)
        {
            // The pseudo ad gets no completion callback here.
            Singleton<PseduoAd>.Instance.PlayAd(PseduoAd.AdType.Interstitial, null);
            return;
        }
        Debug.Log(Tag+"ready  showInterstitial ");
        APSDK.showInterstitial(slotID);
        Debug.Log(Tag+"success showInterstitial ");
    }

    /// <summary>
    /// 横幅
    /// </summary>
    public static void ShowBanner()
    {
        GetMethodInfo();
        APSDK.showBanner(config.Slot_ID_Banner);
    }

    public static void HideBanner()
    {
        GetMethodInfo();
        APSDK.hideBanner(config.Slot_ID_Banner);
    }

    /// <summary>
    /// 激励
    /// </summary>
    public static void LoadRewardVideo()
    {
        // Only logs the call; no load is requested.
        GetMethodInfo();
    }

    public static bool IsRewardVideoVisible()
    {
        GetMethodInfo();
        // With ShowFakeAd set, the SDK is not asked and a reward video always counts as available.
        if (GameMainLoop.Instance.ShowFakeAd)
        {
            return true;
        }
        return APSDK.isRewardVideoADAvaliable();
    }

    public static void ShowRewardVideo(RewardVideoComplete videoCompleted, Action videoShown = null)
    {
        EventPush.PushEvent("AD_PlayRewardVideo_Start");
        GetMethodInfo();
        // Unlike interstitials, the completion handler replaces the stored one instead of being
        // added.
        if (videoCompleted != null)
            onCompleteEvent = videoCompleted;
        if (videoShown != null)
            onRewardVideoPresented = videoShown;

        if (GameMainLoop.Instance.ShowFakeAd)
        {
            // The pseudo ad receives the completion callback directly. The volume drop below is
            // skipped because this path returns first.
            Singleton<PseduoAd>.Instance.PlayAd(PseduoAd.AdType.RewardAd, videoCompleted);
            return;
        }

        AudioPlayer.instance.SetMasterVolume(-80); // the real ad's callbacks turn it back on; the test ad has no sound of its own
        APSDK.showRewardVideoAD();
    }

    static void CreateDelegateObj()
    {
        if (FindObjectOfType<Mediation>() == null)
        {
            GameObject newOBJ = new GameObject(ObJ_NAME);
            newOBJ.AddComponent<Mediation>();
            DontDestroyOnLoad(newOBJ);
        }
        else
        {
            throw new Exception("Already have Mediation Gameobject");
        }
    }

    /// <summary>
    /// Every += here has a matching -= in RemoveDelegates; keep the two lists in step when adding
    /// an event, or a handler will outlive a disabled component. The banner present-screen event
    /// goes to bannerBeClicked.
    /// </summary>
    void SetupDelegates()
    {
        //InterstitialAD
        APSDK.interstitialADLoadSuccess += interstitialLoadSuccess;//插屏加载成功
        APSDK.interstitialADClick += interstitialADClick;//插页点击
        APSDK.interstitialADLoadFail += interstitialLoadFailed;//插屏加载失败
        APSDK.interstitialADPresent += interstitialADPresent;//插屏开始弹出
        APSDK.interstitialADDismiss += interstitialADDismiss;//插屏关闭

        //Splash
        APSDK.splashADClick += splashADClick;
        APSDK.splashADDismiss += splashDismiss;
        APSDK.splashPresentFail += splashPresentFail;
        APSDK.splashPresentSuccess += splashPresentSuccess;
        //Reward
        APSDK.rewardVideoADPresentComplete += rewardVideoPresentComplete;
        APSDK.rewardVideoADPresentFail += rewardVideoADPresentFail;
        APSDK.rewardVideoADPresentSkip += rewardVideoADPresentSkip;
        APSDK.rewardVideoADPresentSuccess += rewardVideoADPresentSuccess;

        //Banner
        APSDK.bannerPresentScreen += bannerBeClicked;
        APSDK.bannerLoadFailed += bannerLoadFailed;
        APSDK.bannerLoadComplete += bannerLoadComplete;
        APSDK.bannerPresentScreenDismissed += bannerPresentScreenDismissed;
    }

    void RemoveDelegates()
    {
        APSDK.interstitialADLoadSuccess -= interstitialLoadSuccess;//插屏加载成功
        APSDK.interstitialADClick -=  interstitialADClick;//插页点击
        APSDK.interstitialADLoadFail -= interstitialLoadFailed;//插屏加载失败
        APSDK.interstitialADPresent -= interstitialADPresent;//插屏开始弹出
        APSDK.interstitialADDismiss -= interstitialADDismiss;//插屏关闭

        //Splash
        APSDK.splashADClick -= splashADClick;
        APSDK.splashADDismiss -= splashDismiss;
        APSDK.splashPresentFail -= splashPresentFail;
        APSDK.splashPresentSuccess -= splashPresentSuccess;

        //Reward
        APSDK.rewardVideoADPresentComplete -= rewardVideoPresentComplete;
        APSDK.rewardVideoADPresentFail -= rewardVideoADPresentFail;
        APSDK.rewardVideoADPresentSkip -= rewardVideoADPresentSkip;
        APSDK.rewardVideoADPresentSuccess -= rewardVideoADPresentSuccess;

        //Banner
        APSDK.bannerPresentScreen -= bannerBeClicked;
        APSDK.bannerLoadFailed -= bannerLoadFailed;
        APSDK.bannerLoadComplete -= bannerLoadComplete;
        APSDK.bannerPresentScreenDismissed -= bannerPresentScreenDismissed;
    }

    /// <summary>
    /// Calls onInterstitialLoaded directly and keeps it subscribed. The click, failure and present
    /// handlers instead clear their callbacks through InvokeDelegate after one call.
    /// </summary>
    void interstitialLoadSuccess(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialLoaded != null)
        {
            onInterstitialLoaded();
        }
    }

    void interstitialADClick(string slotID)
    {
        GetMethodInfo();
        InvokeDelegate(ref onInterstitialClicked);
    }

    /// <summary>
    /// The failure reason is dropped; subscribers only learn that loading failed.
    /// </summary>
    void interstitialLoadFailed(string slotID, string reason)
    {
        GetMethodInfo();
        InvokeDelegate(ref onInterstitialLoadFailed);
    }

    void interstitialADPresent(string slotID)
    {
        GetMethodInfo();
        InvokeDelegate(ref onInterstitialPresented);
    }
    void interstitialADNonRewarded(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialCompleteEvent != null)
            onInterstitialCompleteEvent(false);
        clear_event(ref onInterstitialCompleteEvent);
    }
    /// <summary>
    /// Dismiss reports success (true) to every completion handler added by ShowInterstitial and
    /// then empties the event, so each handler runs once.
    /// </summary>
    void interstitialADDismiss(string slotID)
    {
        GetMethodInfo();
        if (onInterstitialCompleteEvent != null)
            onInterstitialCompleteEvent(true);
        clear_event(ref onInterstitialCompleteEvent);

    }

    void splashADClick(string slotID)
    {
        GetMethodInfo();
        if (onSplashAdClicked != null)
        {
            onSplashAdClicked();
            onSplashAdClicked -= onSplashAdClicked;//清除全部代理
        }
    }

    void splashDismiss(string slotID)
    {
        GetMethodInfo();
        if (onSplashAdClosed != null)
        {
            onSplashAdClosed();
        }
    }

    void splashPresentFail(string slotID, string reason)
    {
        GetMethodInfo();
        if (onSplashPresentFailed != null)
        {
            onSplashPresentFailed();
        }
    }

    void splashPresentSuccess(string slotID)
    {
        GetMethodInfo();
    }

    /// <summary>
    /// The success analytics event is pushed only when a handler was waiting. Clearing the handlers
    /// and restoring master volume to 0 undo what ShowRewardVideo set up.
    /// </summary>
    void rewardVideoPresentComplete()
    {
        GetMethodInfo();
        if (onCompleteEvent != null)
        {
            onCompleteEvent(true);
            EventPush.PushEvent("AD_PlayRewardVideo_Success");
        }
        clear_event(ref onCompleteEvent);
        AudioPlayer.instance.SetMasterVolume(0);
    }

    /// <summary>
    /// Failure reports false, clears the handler and restores volume, as completion does.
    /// </summary>
    void rewardVideoADPresentFail(string reason)
    {
        GetMethodInfo();
        if (onCompleteEvent != null)
        {
            onCompleteEvent(false);
        }
        clear_event(ref onCompleteEvent);
        AudioPlayer.instance.SetMasterVolume(0);
    }

    /// <summary>
    /// The handler is not cleared after a skip. It stays until a completion or failure event clears
    /// it, or until the next ShowRewardVideo with a callback replaces it.
    /// </summary>
    void rewardVideoADPresentSkip()
    {
        GetMethodInfo();
        if (onCompleteEvent != null)
        {
            onCompleteEvent(false);
        }
        AudioPlayer.instance.SetMasterVolume(0);
    }

    /// <summary>
    /// onRewardVideoPresented is kept after the call, so it fires again on later presents unless
    /// replaced.
    /// </summary>
    void rewardVideoADPresentSuccess()
    {
        GetMethodInfo();
        if (onRewardVideoPresented != null)
            onRewardVideoPresented();
    }

    void bannerBeClicked(string slotID)
    {
        GetMethodInfo();
    }

    void bannerLoadFailed(string slotID,string reason)
    {
        GetMethodInfo();
    }

    void bannerLoadComplete(string slotID)
    {
        GetMethodInfo();
    }

    void bannerPresentScreenDismissed(string slotID)
    {
        GetMethodInfo();
    }

    public static void GetProjectConfig(string assetPath)
    {
        // Resources.Load looks the path up under a Resources folder, without file extension.
        config = Resources.Load<MediationConfiguration>(assetPath);
        if (config == null)
        {
            throw new SystemException("Failed to load project config file:" + assetPath);
        }
    }

    /// <summary>
    /// Calls every subscriber, then subtracts each entry of the invocation list so action ends as
    /// null. For example, with A and B subscribed, both run once and the next event finds nothing
    /// to call. Because action is passed by ref, the static field itself is emptied.
    /// </summary>
    private static void InvokeDelegate(ref Action action)
    {
        if (action != null)
        {
            action();
            Delegate[] dels = action.GetInvocationList();
           
            foreach (Delegate del in dels)
            {
                action = action - (del as Action);
            }
        }
    }
    /// <summary>
    /// Removes each handler one by one, logging its method name read by reflection from the
    /// delegate's Method property; the event ends up null.
    /// </summary>
    static void clear_event(ref RewardVideoComplete clearEvent)
    {
        if (clearEvent != null)
        {
            Delegate[] dels = clearEvent.GetInvocationList();
            foreach (Delegate del in dels)
            {
                var method = del.GetType().GetProperty("Method").GetValue(del, null);
                string method_name = (string)method.GetType().GetProperty("Name").GetValue(method, null);
                Debug.Log("clear_event" + method_name);
                clearEvent = clearEvent - (del as RewardVideoComplete);
            }
        }
    }

    /// <summary>
    /// Frame 0 is GetMethodInfo itself, so frame 1 is its caller, and the message names that
    /// caller's type and method, e.g. interstitial::Method Called:Mediation-&gt;ShowBanner. A new
    /// StackTrace with file info is built on every call.
    /// </summary>
    public static string GetMethodInfo()
    {
        string _str = "interstitial::Method Called:";
        var stackTrace = new StackTrace(true);
        var stackFrame = stackTrace.GetFrame(1);
        var methodInfo = stackFrame.GetMethod();
        string message = _str + methodInfo.DeclaringType.FullName + "->" + methodInfo.Name;
        UnityEngine.Debug.Log(message);
        return message;
    }

    /// <summary>
    /// Always returns false; the SDK is not asked.
    /// </summary>
    public static bool RewardADIsLoaded()
    {
        return false;
    }

}
