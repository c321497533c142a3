// Stand-in for the Facebook Audience Network Unity SDK (AudienceNetwork): no network; loads succeed at once with a blank native ad.
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public FBNativeAdBridgeCallback NativeAdDidLoad;
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;
        public FBNativeAdBridgeCallback NativeAdWillLogImpression;
        public FBNativeAdBridgeCallback NativeAdDidClick;

        public NativeAd(string placementId)
        {
            // These stay empty, while a loaded real ad carries its texts and image URLs.
            Title = string.Empty;
            Body = string.Empty;
            SocialContext = string.Empty;
            CallToAction = string.Empty;
            IconImageURL = string.Empty;
            CoverImageURL = string.Empty;
        }

        public string Title { get; private set; }

        public string Body { get; private set; }

        public string SocialContext { get; private set; }

        public string CallToAction { get; private set; }

        public string IconImageURL { get; private set; }

        public string CoverImageURL { get; private set; }

        public Sprite IconImage { get; private set; }

        public Sprite CoverImage { get; private set; }

        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons)
        {
        }

        public void LoadAd()
        {
            AdStandIn.Load(() => NativeAdDidLoad?.Invoke(), error => NativeAdDidFailWithError?.Invoke(error));
        }

        public IEnumerator LoadIconImage(string url)
        {
            // Ignores url and sets a blank sprite at once, where the real SDK downloads the image
            // from it.
            IconImage = new Sprite();
            yield break;
        }

        public IEnumerator LoadCoverImage(string url)
        {
            CoverImage = new Sprite();
            yield break;
        }

        public void Dispose()
        {
        }
    }
}
