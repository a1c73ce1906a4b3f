/*
 * Wraps the Google Mobile Ads library in one static, app-wide ad service. It has an interstitial
 * that starts loading in the static constructor and reloads after each close. It also has three
 * typed slots (any, image, rewarded video), which RequestAdmobAd loads and which ShowAdmobAd and
 * IsAdReady then use. Each show stores the caller's callback in a shared static field. The close
 * handlers call that callback (true, or for rewarded video whether a reward event fired) and then
 * request the next ad of the same type, so only the latest show is tracked.
 */
using GoogleMobileAds.Api;
using UnityEngine;


public static class Ads
{
    public const string ANDROID_AD_ANY = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_ANY";
    public const string ANDROID_AD_IMAGE = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_IMAGE";
    public const string ANDROID_AD_REWARDED_VIDEO = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_REWARDED_VIDEO";

    public const string IOS_AD_REWARDED_VIDEO = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_ANY";

    public const string IOS_AD_IMAGE_ONLY = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_IMAGE";
    public const string IOS_AD_VIDEO_ONLY = "ca-app-pub-0000000000000000/ADMOB_AD_UNIT_VIDEO_ONLY";

    public const string ADCOLONY_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
    public const string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";

    #region interstitial

    /// <summary>
    /// Replaced on every RequestInterstitial call, with the previous instance destroyed first.
    /// </summary>
    private static GoogleMobileAds.Api.InterstitialAd interstitial;
    /// <summary>
    /// Set by ShowInterstitial and called with true from HandleInterstitialClosed; a later
    /// ShowInterstitial overwrites it.
    /// </summary>
    private static System.Action<bool> interstitialCallback;

    /// <summary>
    /// Runs once on first access to Ads, so an interstitial is already loading before any code
    /// calls ShowInterstitial.
    /// </summary>
    static Ads()
    {
        RequestInterstitial();
    }

    public static void RequestInterstitial()
    {
        // Destroying the old ad before replacing it releases it along with the handlers attached
        // to it.
        if (interstitial != null)
            interstitial.Destroy();

        string adUnitId = ANDROID_AD_IMAGE;

        // Initialize an InterstitialAd.
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;

        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;

        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        AdRequest request = createAdRequest();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Builds the interstitial's request, with the listed test devices, a keyword, targeting flags
    /// and an extra key/value pair; the typed slots use a plain empty request instead.
    /// </summary>
    static GoogleMobileAds.Api.AdRequest createAdRequest()
    {
        return new GoogleMobileAds.Api.AdRequest.Builder()
            .AddTestDevice("SIMULATOR")      // My test device.
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")        // My test device.
            .AddKeyword("game")
            .SetGender(GoogleMobileAds.Api.Gender.Male)
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    /// <summary>
    /// The callback is stored before the readiness check so the close handler can report back to
    /// this caller. With no loaded ad it is called at once with false, and no reload is started
    /// here.
    /// </summary>
    public static void ShowInterstitial(System.Action<bool> callback)
    {
        interstitialCallback = callback;

        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            callback(false);
            Debug.Log("Interstitial is not ready yet.");
        }
    }

    static void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }

    static void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    static void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    static void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    static void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        // Report the result first, then start loading the next interstitial so a later
        // ShowInterstitial can find one ready.
        interstitialCallback(true);

        RequestInterstitial();
    }

    static void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    /// <summary>
    /// Chooses the slot that RequestAdmobAd, ShowAdmobAd and IsAdReady act on: Any and Image each
    /// own an interstitial, while RewardedVideo uses the library's shared rewarded-video instance.
    /// </summary>
    public enum AdType
    {
        Any,
        RewardedVideo,
        Image
    }

    private static GoogleMobileAds.Api.InterstitialAd imageAdd;
    private static GoogleMobileAds.Api.InterstitialAd videoORImageAdd;

    /// <summary>
    /// Callback for the ad being shown, called by the close handlers or with false when nothing was
    /// ready.
    /// </summary>
    private static System.Action<bool> onAddFinished;
    /// <summary>
    /// Type of the last request or show; the close handlers reload the slot it names.
    /// </summary>
    private static AdType currentAddType;
    /// <summary>
    /// Set by OnVideoRewarded during playback and cleared in OnVideoClosed after it is reported.
    /// </summary>
    private static bool videoRewarded;

    /// <summary>
    /// Any and Image destroy and recreate their interstitial on each call, while RewardedVideo just
    /// reloads the shared instance.
    /// </summary>
    public static void RequestAdmobAd(AdType type)
    {
        currentAddType = type;

        AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
            .Build();

        switch (type)
        {
            case AdType.Any:
                if (videoORImageAdd != null)
                    videoORImageAdd.Destroy();
                videoORImageAdd = new GoogleMobileAds.Api.InterstitialAd(ANDROID_AD_ANY);
                videoORImageAdd.LoadAd(request);
                break;
            case AdType.RewardedVideo:
                GoogleMobileAds.Api.RewardBasedVideoAd.Instance.LoadAd(request, ANDROID_AD_REWARDED_VIDEO);
                break;
            case AdType.Image:
                if (imageAdd != null)
                    imageAdd.Destroy();
                imageAdd = new GoogleMobileAds.Api.InterstitialAd(ANDROID_AD_IMAGE);
                imageAdd.LoadAd(request);
                break;
        }
    }

    /// <summary>
    /// Shows the chosen slot when it is loaded, attaches its close (and reward) handlers after
    /// Show, and returns true. Otherwise it falls through to onFinish(false) and returns false. For
    /// Any or Image, RequestAdmobAd must have run first so the field is set.
    /// </summary>
    public static bool ShowAdmobAd(AdType type, System.Action<bool> onFinish)
    {
        currentAddType = type;
        onAddFinished = onFinish;

        switch (currentAddType)
        {
            case AdType.Any:
                if (videoORImageAdd.IsLoaded())
                {
                    videoORImageAdd.Show();
                    videoORImageAdd.OnAdClosed += OnBannerClosed;
                    return true;
                }
                break;
            case AdType.RewardedVideo:
                if (GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded())
                {
                    GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Show();
                    // The rewarded-video instance lives across shows, so removing each handler
                    // before adding it keeps exactly one subscription.
                    GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdClosed -= OnVideoClosed;
                    GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded -= OnVideoRewarded;
                    GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdClosed += OnVideoClosed;
                    GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded += OnVideoRewarded;
                    return true;
                }
                break;
            case AdType.Image:
                if (imageAdd.IsLoaded())
                {
                    imageAdd.Show();
                    imageAdd.OnAdClosed += OnBannerClosed;
                    return true;
                }   
                break;
        }

        onAddFinished(false);

        return false;
    }

    /// <summary>
    /// Shared close handler for Any and Image: reports success, then reloads the slot named by
    /// currentAddType.
    /// </summary>
    private static void OnBannerClosed(object o, System.EventArgs args)
    {
        onAddFinished(true);
        RequestAdmobAd(currentAddType);
    }

    private static void OnVideoRewarded(object o, Reward args)
    {
        videoRewarded = true;
    }

    /// <summary>
    /// Reports whether a reward arrived before the close; for example, a video closed early leaves
    /// videoRewarded false, so the caller gets false. It is then reset so the next video starts
    /// unrewarded.
    /// </summary>
    private static void OnVideoClosed(object o, System.EventArgs args)
    {
        onAddFinished(videoRewarded);
        videoRewarded = false;
        RequestAdmobAd(currentAddType);
    }

    /// <summary>
    /// Checks readiness without showing anything; Any and Image need a prior RequestAdmobAd so
    /// their field is set.
    /// </summary>
    public static bool IsAdReady(AdType type)
    {
        switch (type)
        {
            case AdType.RewardedVideo:      
                 return GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded();
            case AdType.Any:
                 return videoORImageAdd.IsLoaded();
            case AdType.Image:
                 return imageAdd.IsLoaded();
        }

        return false;
    }

    private static System.Action<bool> adcolonyResultCallback;

    public static void InitializeAdColony()
    {
    }

    public static void PlayAdColonyAVideo(System.Action<bool> callback)
    {
    }

    static void OnAdColonyVideoFinished(bool ad_was_shown)
    {
        adcolonyResultCallback(ad_was_shown);
    }
}
