// Stand-in for the Facebook Audience Network Unity SDK (AudienceNetwork): no network; loads succeed at once with a blank banner.
using GoogleMobileAds.Api;
using UnityEngine;

namespace AudienceNetwork
{
    public class AdView
    {
        public FBAdViewBridgeCallback AdViewDidLoad;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;

        public AdView(string placementId, AdSize size)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            AdStandIn.Load(() => AdViewDidLoad?.Invoke(), error => AdViewDidFailWithError?.Invoke(error));
        }

        public bool Show(double x, double y, double width, double height)
        {
            return true;
        }

        public void Dispose()
        {
        }
    }
}
