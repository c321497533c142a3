// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no network; loads succeed at once with a blank banner.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            AdStandIn.Load(() => AdLoaded?.Invoke(this, EventArgs.Empty), error => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error }));
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
