// Stand-in for the Facebook Audience Network Unity SDK (AudienceNetwork.Utility): screen sizes of a 480x800 screen at density 1.
namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        /// <summary>
        /// These are fixed here, while the SDK reads these from the device.
        /// </summary>
        private const double Density = 1.0;
        private const double ScreenWidth = 480;
        private const double ScreenHeight = 800;

        public static double convert(double deviceSize)
        {
            return deviceSize / Density;
        }

        public static double width()
        {
            return convert(ScreenWidth);
        }

        public static double height()
        {
            return convert(ScreenHeight);
        }
    }
}
