/*
 * Screen edge, top or bottom, at which a banner view is placed.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }
}
