/*
 * Loads a Facebook Audience Network native ad into the attached uGUI text, image and button fields
 * and, when that fails, falls back to an AdMob native express view. LoadFbNative picks placement
 * IDs once from Type, then starts the loadNative coroutine, which waits, builds the NativeAd and
 * subscribes its events. nativeAdDidLoad fills the UI while OnGUI keeps copying the downloaded
 * sprites, and nativeAdDidFailWithError hands over to loadAdmobNative. Results reach the owner
 * through the NativeSuccessed and NativeFailed delegates, and the HideObjectIfError and
 * ShowObjectIfError groups are toggled along the way. hideFacebookNative and hideAdmobNative
 * detach and release each ad before new requests and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

using System.Collections;

using System.Collections.Generic;
using GameHelper;
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class ADFbNative : MonoBehaviour
{
    //Facebook Native ID
    #region Facebook AD
    private const string FbNativeID_IAP = "YOUR_FB_PLACEMENT_ID_IAP";
    private const string FbNativeID_Package = "YOUR_FB_PLACEMENT_ID_PACKAGE";
    private const string FbNativeID_Gift = "";
    private const string FbNativeID_Vole = "YOUR_FB_PLACEMENT_ID_VOLE";
    #endregion

    #region Admob AD
    private const string AbNativeID_IAP = "";
    private const string AbNativeID_Package = "";
    private const string AbNativeID_Gift = "";
    private const string AbNativeID_Vole = "";
    #endregion

    //Test Native ID
    private const string FbNativeID_Test = "YOUR_FB_TEST_PLACEMENT_ID";
    private const string AbNativeID_Test = "YOUR_ADMOB_TEST_AD_UNIT_ID";

    /// <summary>
    /// Plain delegate fields rather than events: owners assign them with =, so the latest
    /// assignment replaces any earlier handler; NativeFailed receives the network that failed and
    /// its message.
    /// </summary>
    public System.Action<NativeType, string> NativeFailed;
    public System.Action<NativeType> NativeSuccessed;
    AudienceNetwork.NativeAd fb_NativeAd;
    /// <summary>
    /// Set when the Facebook ad has loaded; a later LoadFbNative then tears down both ads and waits
    /// longer before reloading.
    /// </summary>
    bool isLoaded;
    /// <summary>
    /// True while a load cycle runs, from LoadFbNative until loadNative finishes its trailing wait
    /// or the component is disabled; it blocks overlapping requests.
    /// </summary>
    bool isEnable;
    /// <summary>
    /// Makes the placement-ID switch in LoadFbNative run only on the first call.
    /// </summary>
    bool isInit;

    #region Variables

    [Header("Common:")]
    public NativeRequestType Type;
    public GameObject TargetGameObject;
    [Tooltip("Facebook request failed should hide some gameObject")]
    public Transform[] HideObjectIfError;
    [Tooltip("Facebook request failed should show some gameObject")]
    public Transform[] ShowObjectIfError;
    [Header("Text:")]
    public Text title;
    public Text socialContext;
    public Text body;
    [Header("Images:")]
    public Image coverImage;
    public Image coverImage1;
    public Image iconImage;
    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;
    public Button callToActionButton1;
    public Button callToActionButton2;

    #region Admob Object
    /// <summary>
    /// Null whenever no AdMob view exists, which loadAdmobNative uses to decide whether to request
    /// a new one.
    /// </summary>
    GoogleMobileAds.Api.NativeExpressAdView nativeExpressView;
    string abId;
    int abOffsetY;
    GoogleMobileAds.Api.AdPosition abPos;
    /// <summary>
    /// When true, the AdMob view is shown as soon as OnAdLoaded fires; false lets the Gift type
    /// preload without showing.
    /// </summary>
    bool isAutoShow;
    #endregion
    #endregion

    #region Functions
    private void Start()
    {
        LoadFbNative();
    }

    private void OnDisable()
    {
        // Stopping the coroutine means its trailing reset of isEnable never runs, so the flag is
        // cleared here to let LoadFbNative start again on re-enable.
        if (isEnable)
            StopCoroutine(loading);
        isEnable = false;
    }

    string fbId;
    Coroutine loading;
    public void LoadFbNative()
    {
        if (!isInit)
        {
            switch (Type)
            {
                case NativeRequestType.IAP:
                    fbId = FbNativeID_IAP;
                    abId = string.Empty;
                    break;
                case NativeRequestType.Gift:
                    fbId = string.Empty;
                    abId = string.Empty;
                    //AdmobNative
                    abOffsetY = 30 * Screen.height / 800 * -1;
                    if (abOffsetY > -30)
                        abOffsetY = -30;
                    abPos = GoogleMobileAds.Api.AdPosition.Center;
                    isAutoShow = false;
                    // Gift requests the AdMob view up front with auto-show off, so it only appears
                    // once loadAdmobNative is later called.
                    requestAdmobNative();
                    break;
                case NativeRequestType.Package:
                    fbId = FbNativeID_Package;
                    abId = string.Empty;
                    break;
                case NativeRequestType.Vole:
                    fbId = FbNativeID_Vole;
                    abId = string.Empty;
                    break;
            }
            isInit = true;
        }

        // A call during a running cycle is ignored; isEnable is cleared only by the end of
        // loadNative or by OnDisable.
        if (isEnable)
            return;
        isEnable = true;

        //用于重复调用
        if (isLoaded)
        {
            // Both ads are released before reloading, and the 1 s delay (versus 0.1 s for a first
            // load) also stretches the trailing lockout in loadNative to 2 s.
            hideFacebookNative();
            hideAdmobNative();
            isLoaded = false;
            loading = StartCoroutine(loadNative(1.0f));
        }
        else
        {
            loading = StartCoroutine(loadNative(0.1f));
        }
    }

    /// <summary>
    /// Puts the error state on screen without a request: ad content hidden, fallback content shown,
    /// both ads released.
    /// </summary>
    public void ForceShowError(NativeType nativeType)
    {
        foreach (Transform hide in HideObjectIfError)
        {
            hide.gameObject.SetActive(false);
        }
        foreach (Transform show in ShowObjectIfError)
        {
            show.gameObject.SetActive(true);
        }
        hideFacebookNative();
        hideAdmobNative();
        OnLog("#### ForceShowNoAdsPanel...");
    }

    /// <summary>
    /// One load cycle: hide both groups, wait time, request the Facebook ad, then wait time * 2
    /// before LoadFbNative is accepted again; a first load waits 0.1 s, then 0.2 s.
    /// </summary>
    private IEnumerator loadNative(float time)
    {
        foreach (Transform hide in HideObjectIfError)
        {
            hide.gameObject.SetActive(false);
        }
        foreach (Transform show in ShowObjectIfError)
        {
            show.gameObject.SetActive(false);
        }

        yield return StartCoroutine(Init.WaitForRealSeconds(time));

        OnLog("#### Native ad start loading : " + Type);
        try
        {
            GameObject impressionTarget = TargetGameObject == null ? this.gameObject : this.TargetGameObject;

            // Releases any earlier NativeAd and detaches its handlers so a stale ad is no longer
            // wired to this component.
            hideFacebookNative();
            fb_NativeAd = new NativeAd(fbId);

            var btns = new List<Button>();
            if (callToActionButton != null)
                btns.Add(callToActionButton);
            if (callToActionButton1 != null)
                btns.Add(callToActionButton1);
            if (callToActionButton2 != null)
                btns.Add(callToActionButton2);

            // Impressions are tracked on TargetGameObject when set, otherwise on this object; only
            // the non-null call-to-action buttons are registered.
            fb_NativeAd.RegisterGameObjectForImpression(impressionTarget, btns.ToArray());
            
            // Handlers are attached before LoadAd so they are in place for whatever the load
            // raises.
            fb_NativeAd.NativeAdDidLoad += nativeAdDidLoad;
            fb_NativeAd.NativeAdDidFailWithError += nativeAdDidFailWithError;
            fb_NativeAd.NativeAdWillLogImpression += nativeAdWillLogImpression;
            fb_NativeAd.NativeAdDidClick += nativeAdDidClick;
            fb_NativeAd.LoadAd();
        }
        catch (System.Exception ex)
        {
            OnLog("#### Native ad loading exception : " + ex.Message);
            hideFacebookNative();
            hideAdmobNative();
            // A synchronous exception is treated like a load failure, so the AdMob fallback still
            // runs.
            nativeAdDidFailWithError(ex.Message);
        }

        yield return StartCoroutine(Init.WaitForRealSeconds(time * 2));
        // Reopens LoadFbNative only after this trailing wait, which spaces out repeated requests.
        isEnable = false;
    }
    void OnLog(string msg)
    {
    }

    /// <summary>
    /// Facebook success path: marks the ad loaded, shows the content group, starts the icon and
    /// cover downloads as coroutines on this component, and copies the text fields into the UI.
    /// </summary>
    void nativeAdDidLoad()
    {
        OnLog("#### Facebook Native ad loaded.");

        OnLog("#### Facebook Loading images...");
        OnLog("####" + fb_NativeAd.ToString());
        isLoaded = true;

        foreach (Transform hide in HideObjectIfError)
        {
            hide.gameObject.SetActive(true);
        }

        // The downloads finish later; OnGUI picks up the resulting sprites.
        StartCoroutine(fb_NativeAd.LoadIconImage(fb_NativeAd.IconImageURL));
        StartCoroutine(fb_NativeAd.LoadCoverImage(fb_NativeAd.CoverImageURL));

        if (title != null)
        {
            title.text = fb_NativeAd.Title;
        }
        if (body != null)
        {
            body.text = fb_NativeAd.Body;
        }
        if (socialContext != null)
        {
            socialContext.text = fb_NativeAd.SocialContext;
        }
        // A call-to-action label already set in the scene is kept; the ad's text fills it only
        // when empty.
        if (callToAction != null && string.IsNullOrEmpty(callToAction.text))
        {
            callToAction.text = fb_NativeAd.CallToAction;
        }

        if (NativeSuccessed != null)
        {
            NativeSuccessed(NativeType.Facebook);
        }
    }

    /// <summary>
    /// The Facebook failure is reported before the AdMob fallback is tried, so owners get
    /// NativeFailed(Facebook, ...) even when AdMob later succeeds.
    /// </summary>
    void nativeAdDidFailWithError(string error)
    {
        isLoaded = false;
        if (NativeFailed != null)
        {
            NativeFailed(NativeType.Facebook, error);
        }
        OnLog("#### Facebook Native ad failed to load with error: " + error);

        OnLog("#### Facebook NativeAd was destroyed! because failed");


        loadAdmobNative();
    }

    void nativeAdWillLogImpression()
    {
        OnLog("#### Facebook Native ad logged impression.");
    }

    void nativeAdDidClick()
    {
        OnLog("#### Facebook Native ad clicked.");
    }


    #region Admob Functions
    /// <summary>
    /// Builds and loads a fresh AdMob native express view at abPos with abOffsetY; with no ID, no
    /// view is created and the failure handler is called directly with a synthetic message and a
    /// null sender.
    /// </summary>
    public void requestAdmobNative()
    {
        OnLog("#### Begin request admob native ad");
        if (string.IsNullOrEmpty(abId))
        {
            OnLog("#### Request admob native ad had canceled, because the admob ID was empty!");
            var args = new GoogleMobileAds.Api.AdFailedToLoadEventArgs();
            args.Message = "admob ID was empty and request failed!";
            nativeExpressView_OnAdFailedToLoad(null, args);
            return;
        }

        //当前如果已有实例，应清除
        hideAdmobNative();

        string resolution = null;
        string[] resolutionParts = resolution != null ? resolution.Split('x') : null;
        print("Screen.height : " + Screen.height + " Screen.dpi : " + Screen.dpi + "  GetResolution : " + resolution);
        // Defaults to 340x300; 400x350 is used only when the resolution string splits on 'x' into
        // more than four parts and the fifth is 2560.
        GoogleMobileAds.Api.AdSize size = new GoogleMobileAds.Api.AdSize(340, 300);
        if (resolutionParts != null && resolutionParts.Length > 4 && resolutionParts[4] == "2560")
            size = new GoogleMobileAds.Api.AdSize(400, 350);
        var request = new GoogleMobileAds.Api.AdRequest.Builder()
            .Build();

        request.TestDevices.Add("YOUR_TEST_DEVICE_ID");
        nativeExpressView = new GoogleMobileAds.Api.NativeExpressAdView(abId, size, abPos, 0, abOffsetY, true);
        nativeExpressView.LoadAd(request);

        // These handlers are removed again in hideAdmobNative before the view is destroyed.
        nativeExpressView.OnAdLoaded += nativeExpressView_OnAdLoaded;
        nativeExpressView.OnAdFailedToLoad += nativeExpressView_OnAdFailedToLoad;
    }
    /// <summary>
    /// Fallback entry: shows an existing view if it is ready, otherwise arms isAutoShow so
    /// OnAdLoaded shows it, and requests a new view when none exists.
    /// </summary>
    public void loadAdmobNative()
    {
        if (nativeExpressView != null)
        {
            var ready = nativeExpressView.IsReady();
            OnLog("#### nativeExpressView loadAdmobNative is not null, check isready to show : " + ready);
            if (ready)
            {
                showAdmobNative();
            }
            else
            {
                isAutoShow = true;
            }
        }
        else
        {
            OnLog("#### nativeExpressView loadAdmobNative is null, request a new native");
            isAutoShow = true;
            requestAdmobNative();
        }
    }

    /// <summary>
    /// Needs nativeExpressView to be non-null; success is reported as Admob after the view is
    /// shown.
    /// </summary>
    void showAdmobNative()
    {
        OnLog("#### nativeExpressView showAdmobNative is ready, start to show, notice the NativeSuccessed event");
        nativeExpressView.Show();

        if (NativeSuccessed != null)
        {
            NativeSuccessed(NativeType.Admob);
        }
    }

    /// <summary>
    /// Reached from the AdMob event or directly from requestAdmobNative with a null sender; this is
    /// where the error content group gets shown.
    /// </summary>
    void nativeExpressView_OnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {
        OnLog("#### nativeExpressView_OnAdFailedToLoad : " + e.Message);

        if (NativeFailed != null)
        {
            NativeFailed(NativeType.Admob, e.Message);
        }
        foreach (Transform show in ShowObjectIfError)
        {
            show.gameObject.SetActive(true);
        }
    }

    void nativeExpressView_OnAdLoaded(object sender, System.EventArgs e)
    {
        OnLog("#### nativeExpressView_OnAdLoaded : isAutoShow " + isAutoShow);
        if (isAutoShow)
        {
            showAdmobNative();
        }
    }

    /// <summary>
    /// Only logs when no view exists; otherwise detaches handlers, destroys the view and nulls the
    /// field so the next loadAdmobNative requests a new one.
    /// </summary>
    public void hideAdmobNative()
    {
        if (nativeExpressView != null)
        {
            nativeExpressView.OnAdLoaded -= nativeExpressView_OnAdLoaded;
            nativeExpressView.OnAdFailedToLoad -= nativeExpressView_OnAdFailedToLoad;

            nativeExpressView.Destroy();
            nativeExpressView = null;
        }
        OnLog("#### Admob NativeAd was removed!");
    }
    #endregion

    /// <summary>
    /// Handlers are detached before Dispose so none stays attached to the released ad, and nulling
    /// the field stops OnGUI from updating the images.
    /// </summary>
    public void hideFacebookNative()
    {
        if (fb_NativeAd != null)
        {
            fb_NativeAd.NativeAdDidLoad -= nativeAdDidLoad;
            fb_NativeAd.NativeAdDidFailWithError -= nativeAdDidFailWithError;
            fb_NativeAd.NativeAdWillLogImpression -= nativeAdWillLogImpression;
            fb_NativeAd.NativeAdDidClick -= nativeAdDidClick;

            fb_NativeAd.Dispose();
            fb_NativeAd = null;
        }
        OnLog("#### Facebook NativeAd was destroyed!");
    }

    /// <summary>
    /// Runs on every GUI event while a Facebook ad exists, activating each assigned image and
    /// re-copying the cover and icon sprites, so images appear once their downloads finish.
    /// </summary>
    void OnGUI()
    {
        if (fb_NativeAd != null)
        {
            if (coverImage != null)
            {
                if (!coverImage.gameObject.activeSelf)
                    coverImage.gameObject.SetActive(true);
                coverImage.sprite = fb_NativeAd.CoverImage;
            }
            if (coverImage1 != null)
            {
                if (!coverImage1.gameObject.activeSelf)
                    coverImage1.gameObject.SetActive(true);
                coverImage1.sprite = fb_NativeAd.CoverImage;
            }
            if (iconImage != null)
            {
                if (!iconImage.gameObject.activeSelf)
                    iconImage.gameObject.SetActive(true);
                iconImage.sprite = fb_NativeAd.IconImage;
            }
        }
    }

    /// <summary>
    /// Releases both ads when the component goes away, including when ADFbNativeFull destroys its
    /// GameObject.
    /// </summary>
    void OnDestroy()
    {
        hideFacebookNative();
        hideAdmobNative();
    }
    #endregion //end func
}
