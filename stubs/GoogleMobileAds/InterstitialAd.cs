// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no network; loads succeed at once with a blank interstitial.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            AdStandIn.Load(() => AdLoaded?.Invoke(this, EventArgs.Empty), error => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error }));
        }

        // The blank ad opens and is closed at once.
        public void Show()
        {
            if (AdOpened != null)
            {
                AdOpened(this, EventArgs.Empty);
            }
            if (AdClosed != null)
            {
                AdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
        }
    }
}
