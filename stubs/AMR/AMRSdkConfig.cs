// Stand-in for the Admost AMR SDK's AMRSdkConfig (ad mediation SDK, not available here).
namespace AMR
{
    public class AMRSdkConfig
    {
        public string ApplicationIdAndroid { get; set; }
        public string ApplicationIdIOS { get; set; }
        public string BannerIdAndroid { get; set; }
        public string BannerIdIOS { get; set; }
        public string InterstitialIdAndroid { get; set; }
        public string InterstitialIdIOS { get; set; }
        public string RewardedVideoIdAndroid { get; set; }
        public string RewardedVideoIdIOS { get; set; }
        public string UserConsent { get; set; }
        public string SubjectToGDPR { get; set; }
    }
}
