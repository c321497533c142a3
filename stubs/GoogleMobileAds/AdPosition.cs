// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): ad positions.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom,
        Center
    }
}
