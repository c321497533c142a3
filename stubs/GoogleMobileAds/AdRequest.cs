// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): an ad request that holds its test devices.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private readonly List<string> testDevices = new List<string>();

        private AdRequest()
        {
        }

        public List<string> TestDevices
        {
            get { return testDevices; }
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
