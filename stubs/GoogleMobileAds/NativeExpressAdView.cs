// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api), as customised for the game (offsets and visibility at creation): no network; loads succeed with a blank native ad.
using System;

namespace GoogleMobileAds.Api
{
    public class NativeExpressAdView
    {
        private bool ready;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position, int offsetX, int offsetY, bool visible)
        {
        }

        // The caller subscribes after LoadAd, so the result is raised at the end of the frame.
        public void LoadAd(AdRequest request)
        {
            bool fail = AdStandIn.FailLoads;
            AdStandIn.NextFrame(() =>
            {
                if (fail)
                {
                    if (OnAdFailedToLoad != null)
                    {
                        OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = AdStandIn.FailMessage });
                    }
                    return;
                }
                ready = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public bool IsReady()
        {
            return ready;
        }

        /// <summary>
        /// Show and Destroy do nothing here, while the plug-in shows and destroys the native view.
        /// </summary>
        public void Show()
        {
        }

        public void Destroy()
        {
        }
    }
}
