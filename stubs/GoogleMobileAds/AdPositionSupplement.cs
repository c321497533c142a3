// Stand-in for the customised Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): native express ad positions.
namespace GoogleMobileAds.Api
{
    public enum AdPositionSupplement
    {
        Center
    }
}
