// Stand-in for the Facebook Audience Network Unity SDK (AudienceNetwork): banner sizes.
namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50
    }
}
