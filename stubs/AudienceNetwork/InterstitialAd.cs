// Stand-in for the Facebook Audience Network Unity SDK (AudienceNetwork): no network; loads succeed at once with a blank interstitial.
using GoogleMobileAds.Api;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            AdStandIn.Load(() => InterstitialAdDidLoad?.Invoke(), error => InterstitialAdDidFailWithError?.Invoke(error));
        }

        // The blank ad is shown and closed at once.
        public bool Show()
        {
            if (InterstitialAdDidClose != null)
            {
                InterstitialAdDidClose();
            }
            return true;
        }
    }
}
