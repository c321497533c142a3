// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): ad sizes.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        /// <summary>
        /// Both arguments are ignored here, while the plug-in keeps them as Width and Height.
        /// </summary>
        public AdSize(int width, int height)
        {
        }
    }
}
