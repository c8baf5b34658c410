// Stand-in for the Admost AMR SDK's AMR.Enums.AMRSDKBannerPosition (ad mediation SDK, not available here).
namespace AMR.Enums
{
    public enum AMRSDKBannerPosition
    {
        BannerPositionBottom
    }
}
