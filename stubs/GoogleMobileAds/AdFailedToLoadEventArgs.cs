// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): the arguments of a failed load.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
