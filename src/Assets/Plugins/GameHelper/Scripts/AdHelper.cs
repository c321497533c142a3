/*
 * Keeps one persistent ad manager that runs two banner sources and two interstitial sources side
 * by side. Audience Network is tried first and AdMob is the fallback. Game code calls
 * LoadLevelCheck to say whether a banner is wanted, which starts a delayed Audience Network banner
 * load. Its load callback shows the banner, while a failure either retries once or hands over to
 * the AdMob banner. AdMob banner state in _bannerVisible, _bannerShown and _bannerLoading is
 * shared by the show and hide methods, the load callbacks and the periodic refresh in Update. An
 * AdMob interstitial is preloaded at Start and reloaded after each close, so ShowAbInterstitial
 * can also stand in when an Audience Network interstitial fails.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using System;

public class AdHelper : MonoBehaviour
{
	private const string AdmobBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
	private const string AdmobInterstitialUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	private const string FbBannerID = "YOUR_FB_BANNER_PLACEMENT_ID";
	private const string FbInterID = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";		
	
	public static AdHelper Init;	
	/// <summary>
	/// Seconds between AdMob banner requests, measured with RealTime.time in Update.
	/// </summary>
	private float _bannerRefreshInterval = 60;
	
	private bool _initialized;	
	private BannerView _currentBanner;
	/// <summary>
	/// _bannerVisible records whether an AdMob banner is wanted, and _bannerShown whether Show was
	/// called on the current BannerView; they differ while a banner is still loading.
	/// </summary>
	private bool _bannerVisible;
	private bool _bannerShown;
	/// <summary>
	/// True from RequestAdmobBanner until either banner callback fires; it blocks duplicate
	/// requests and pauses the refresh in Update.
	/// </summary>
	private bool _bannerLoading;
	private float _bannerLastRequestTime;	
	private InterstitialAd _currentInterstitial;
	private bool _interstitialLoaded;
	private bool _interstitialOpened;
	/// <summary>
	/// Set by RequestAbInterstitial so interstitial_AdLoaded shows the ad as soon as it arrives.
	/// </summary>
	private bool _interstitialShowAfterLoaded;

	AudienceNetwork.InterstitialAd fb_InterstitialAd;
	AudienceNetwork.AdView fb_BannerAd;

	/// <summary>
	/// Allows one delayed retry after the first Audience Network banner failure: Start sets it and
	/// bannerDidFailWithError clears it.
	/// </summary>
	private bool _isFirstRequest;
	private bool IsFbFullVisible ;
	private bool IsFbBannerVisible ;
	private bool IsFbBannerLoaded ;
	/// <summary>
	/// Whether the game currently wants a banner; only LoadLevelCheck writes it.
	/// </summary>
	private bool IsShowBanner;
    public AdHelper()
    {

    }

    /// <summary>
    /// The first instance survives scene loads and any later copy destroys its GameObject, so Init
    /// refers to a single AdHelper.
    /// </summary>
    private void Awake()
	{
		if (Init == null)
		{
			DontDestroyOnLoad(gameObject);
			Init = this;
		}
		else if (Init != this)
		{
			Destroy(this.gameObject);
			return;
		}
	}	

	void Start()
	{
		// _initialized also gates Update, so the banner refresh starts only after this setup.
		if (_initialized)
			return;

		_initialized = true;
		_isFirstRequest = true;
		OnLog("#### AdHelper initialized.");
		// Preloads an AdMob interstitial without auto-show, so a later ShowAbInterstitial can show
		// it at once.
		RequestAbInterstitial();
	}


    /// <summary>
    /// Vertical position for the 50-high Audience Network banner: Screen.height passed through
    /// AdUtility.convert, less the banner height.
    /// </summary>
    public double FbBannerPos { get { return AudienceNetwork.Utility.AdUtility.convert(Screen.height) - 50; } }
	public void LoadLevelCheck(bool isshow)
	{
		OnLog("#### LoadLevelCheck : " + isshow);
		// Repeated calls with the same value return early, so no new request is started.
		if (IsShowBanner == isshow)
			return;		
		IsShowBanner = isshow;
		// Showing goes through a fresh Audience Network load; hiding clears both networks and
		// disposes the Audience Network view rather than only hiding it.
		if (isshow)
			RequestFbBanner();	
		else
		{
			HideAbBanner();
			FbBannerActive(false);
		}
	}

	//////////////////////////////FB////////////////////////////////////////


	private void FbBannerActive(bool isshow)
	{
		// When a view exists, showing first hides the AdMob banner; it then shows a loaded view,
		// requests an unloaded one, or disposes the view if no banner is wanted.
		OnLog("#### FbBannerActive  " + isshow);
		if (fb_BannerAd == null)
			return;
		if (isshow)
		{
			HideAbBanner();
			if (IsShowBanner)
			{
				if (IsFbBannerLoaded)
				{
					if (!IsFbBannerVisible)
						IsFbBannerVisible = ShowBanner();				
				}
				else
					RequestFbBanner();			
			}
			else
				DisposeBanner();
		}
		else
		{
			DisposeBanner();
		}		
	}

	private bool ShowBanner()
	{
		// Width is the shorter screen side, centred horizontally: on an 800 x 400 screen min is
		// 400 and pos_x is (800 - 400) / 2 = 200.
		double min = Mathf.Min((float)AudienceNetwork.Utility.AdUtility.height(), (float)AudienceNetwork.Utility.AdUtility.width());
		double pos_x = (AudienceNetwork.Utility.AdUtility.width() - min) / 2;       
		return fb_BannerAd.Show(pos_x, FbBannerPos, min, 50);
	}

	private bool DisposeBanner()
	{
		// Returns true only if a view existed; the flags are cleared so a later
		// FbBannerActive(true) requests a new load instead of using a disposed view.
		if (fb_BannerAd != null)
		{
			fb_BannerAd.Dispose();
			fb_BannerAd = null;
			IsFbBannerLoaded = false;
			IsFbBannerVisible = false;
			return true;
		}
		return false;
	}

	private void RequestFbBanner()
	{
        StartCoroutine(DelayLoadFb(0.3f));
    }

     private IEnumerator DelayLoadFb(float delaytime = 0.3f)
    {       
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(delaytime));
        OnLog("#### LoadFbBanner id YOUR_FB_BANNER_PLACEMENT_ID");
        // The old view is disposed before fb_BannerAd is replaced with a newly registered AdView.
        DisposeBanner();
        fb_BannerAd = new AudienceNetwork.AdView(FbBannerID, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
        fb_BannerAd.Register(gameObject);
        fb_BannerAd.AdViewDidLoad = bannerDidLoad;
        fb_BannerAd.AdViewDidFailWithError = bannerDidFailWithError;
        fb_BannerAd.LoadAd();
    }

    private void bannerDidLoad()
	{
		IsFbBannerLoaded = true;
		// If a banner is still wanted it is shown and FbBannerActive(true) hides the AdMob banner;
		// otherwise the freshly loaded view is disposed.
		if (IsShowBanner)
		{		   
		   IsFbBannerVisible = ShowBanner();
		    FbBannerActive(true);
		}	
		else
			FbBannerActive(false);
		OnLog("#### Fb Ad view loaded : " + IsFbBannerVisible);
	}

	private void bannerDidFailWithError(string error)
	{
		OnLog("#### Fb Ad view failed to load with error: " + error);
		IsFbBannerLoaded = false;
		// The first failure schedules a retry after 3 s, and later failures switch to the AdMob
		// banner if one is wanted. Either way the failed view is disposed below, and the retry
		// builds a new one.
		if (_isFirstRequest)
		{
            StartCoroutine(DelayLoadFb(3f));
            _isFirstRequest = false;
		}
		else if (IsShowBanner)
			ShowAbBanner();
		FbBannerActive(false);
	} 	

	private void interAdDidLoad()
	{
		// Audience Network interstitials are shown as soon as they load; there is no separate show
		// step.
		IsFbFullVisible = true;		
		fb_InterstitialAd.Show();
		OnLog("#### Interstitial ad loaded.");
	}

	private void interAdDidFailWithError(string error)
	{
		IsFbFullVisible = false;
		// Falls back to AdMob; if no AdMob interstitial is loaded yet, ShowAbInterstitial only
		// starts a load and nothing is shown now.
		ShowAbInterstitial();
		OnLog("#### Interstitial ad failed to load with error: " + error);
	}

	private void interAdDidClose()
	{
		IsFbFullVisible = false;		
		OnLog("#### Interstitial ad closed.");
	}

	public void InitNativeAd(NativeRequestType type, Action<NativeType, string> callbackIfFailed)
	{
		var adcontroller = (GameObject)Instantiate(Resources.Load("Prefabs/AdControllerNative"));
		ADFbNative nativeAd = adcontroller.GetComponent<ADFbNative>();
		nativeAd.Type = type;
		nativeAd.NativeFailed += callbackIfFailed;
	}

    public void RequestFbInterstitial()
    {
        // Each call builds a new InterstitialAd, replacing fb_InterstitialAd, and routes its
        // callbacks to the inter* handlers.
        fb_InterstitialAd = new AudienceNetwork.InterstitialAd(FbInterID);
        fb_InterstitialAd.Register(gameObject);
        fb_InterstitialAd.InterstitialAdDidLoad = () =>
        {
            this.interAdDidLoad();
        };
        fb_InterstitialAd.InterstitialAdDidFailWithError = (string error) =>
        {
            this.interAdDidFailWithError(error);
        };
        fb_InterstitialAd.InterstitialAdDidClose = () =>
        {
            this.interAdDidClose();
        };
        fb_InterstitialAd.LoadAd();
    }
 

    private void ShowAbBanner()
	{
		OnLog("#### AdHelper banner shown. _currentBanner : " + _currentBanner);
		// Set even when no banner exists yet, so banner_AdLoaded shows the banner that
		// RequestAdmobBanner is about to load.
		_bannerVisible = true;
		if (_currentBanner != null)
		{
			_currentBanner.Show();
			_bannerShown = true;
		}
		else
			RequestAdmobBanner();
	}

	private void HideAbBanner()
	{
		OnLog("#### AdHelper banner hidden. _currentBanner : " + _currentBanner + " , _bannerShown" + _bannerShown);
		_bannerVisible = false;
		// Hide is called only on a banner that was shown; clearing _bannerVisible also keeps a
		// banner that is still loading hidden when it arrives.
		if (_currentBanner != null && _bannerShown)
		{
			_currentBanner.Hide();
			_bannerShown = false;
		}
	}

	public void RequestAbInterstitial(bool autoShow = false)
	{
		OnLog("#### AdHelper request interstitial.");
		// Cleared before loading so ShowAbInterstitial won't show until interstitial_AdLoaded
		// fires again.
		_interstitialLoaded = false;
		_interstitialShowAfterLoaded = autoShow;
		// The InterstitialAd is reused between requests and rebuilt only after
		// interstitial_AdClosed destroys and nulls it.
		if (_currentInterstitial == null)
		{
			_currentInterstitial = new InterstitialAd(AdmobInterstitialUnitId);
			SubscribeEvents(_currentInterstitial);
		}
		AdRequest request = new AdRequest.Builder().Build();
		_currentInterstitial.LoadAd(request);
	}

	public bool ShowAbInterstitial()
	{
		OnLog("#### AdHelper interstitial shown. _interstitialLoaded : " + _interstitialLoaded);
		// Returns true only when an ad was shown; otherwise it starts a load without auto-show and
		// returns false.
		if (_interstitialLoaded)
		{
			_currentInterstitial.Show();
			return true;
		}
		else
			RequestAbInterstitial();
		return false;
	}

	private void RequestAdmobBanner()
	{
		if (_bannerLoading)
		{
			OnLog("#### AdHelper request banner duplicated.");
			return;
		}	
		OnLog("#### AdHelper request banner.");
		_bannerLoading = true;
		// The previous BannerView is unsubscribed and destroyed, so each refresh swaps in a new
		// view.
		if (_currentBanner != null)
			UnSubscribeEvents(_currentBanner);
		_currentBanner = new BannerView(AdmobBannerUnitId, AdSize.Banner, AdPosition.Bottom);
		SubscribeEvents(_currentBanner);
		AdRequest request = new AdRequest.Builder().Build();
		_currentBanner.LoadAd(request);
		// Because this time is set at request, a failed load waits the full interval before Update
		// tries again.
		_bannerLastRequestTime = RealTime.time;
	}

	//////////////////////////////Admob Ad Events///////////////////////////////////////////////////////////

	private void SubscribeEvents(BannerView banner)
	{
		banner.AdLoaded += banner_AdLoaded;
		banner.AdFailedToLoad += banner_AdFailedToLoad;		
	}

	private void UnSubscribeEvents(BannerView banner)
	{
		banner.AdLoaded -= banner_AdLoaded;
		banner.AdFailedToLoad -= banner_AdFailedToLoad;		
		banner.Destroy();
	}

	private void SubscribeEvents(InterstitialAd interstitial)
	{
		interstitial.AdLoaded += interstitial_AdLoaded;
		interstitial.AdFailedToLoad += interstitial_AdFailedToLoad;
		interstitial.AdClosed += interstitial_AdClosed;
		interstitial.AdOpened += interstitial_AdOpened;
	}

	private void UnSubscribeEvents(InterstitialAd interstitial)
	{
		interstitial.AdLoaded -= interstitial_AdLoaded;
		interstitial.AdFailedToLoad -= interstitial_AdFailedToLoad;
		interstitial.AdClosed -= interstitial_AdClosed;
		interstitial.AdOpened -= interstitial_AdOpened;
		interstitial.Destroy();
	}

	private void banner_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		OnLog("#### AdHelper banner load failed.");
		_bannerLoading = false;
	}

	private void banner_AdLoaded(object sender, System.EventArgs e)
	{
		OnLog("#### AdHelper banner loaded. _currentBanner : " + _currentBanner + " , _bannerVisible : " + _bannerVisible);
		_bannerLoading = false;
		// The loaded banner follows _bannerVisible, so a refresh that lands while the Audience
		// Network banner is active or no banner is wanted stays hidden.
		if (_bannerVisible)
		{
			_currentBanner.Show();
			_bannerShown = true;
		}
		else
		{
			_currentBanner.Hide();
			_bannerShown = false;
		}
	}

	private void interstitial_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		OnLog("#### AdHelper interstitial load failed.");
	}

	private void interstitial_AdLoaded(object sender, System.EventArgs e)
	{
		_interstitialLoaded = true;
		if (_interstitialShowAfterLoaded)
			_currentInterstitial.Show();
		OnLog("#### AdHelper interstitial loaded.");
	}

	private void interstitial_AdOpened(object sender, System.EventArgs e)
	{
		_interstitialOpened = true;
		OnLog("#### AdHelper interstitial opened.");
	}

	private void interstitial_AdClosed(object sender, System.EventArgs e)
	{
		// Clearing the field makes RequestAbInterstitial build and subscribe a fresh instance,
		// keeping the next interstitial preloaded.
		_interstitialLoaded = false;
		_interstitialOpened = false;
		_currentInterstitial.Destroy();
		_currentInterstitial = null;
		RequestAbInterstitial();
		OnLog("#### AdHelper interstitial closed.");
	}

	//////////////////////////////Tools///////////////////////////////////////////////////////////

	void Update()
	{
		if (!_initialized || _bannerLoading) 
			return;
		// The refresh runs whether or not a banner is wanted; for example, a request made at time
		// 100 is repeated once RealTime.time reaches 160.
		if ((RealTime.time - _bannerLastRequestTime) >= _bannerRefreshInterval)
			RequestAdmobBanner();
	}

	public bool IsiPad()
	{
		string deviceModel = SystemInfo.deviceModel.ToLower();
		return deviceModel.Contains("ipad");
	}

	private void OnLog(string msg)
	{
	}	
}
