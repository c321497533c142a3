// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): banner positions.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }
}
