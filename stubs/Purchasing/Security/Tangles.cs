// Stand-in for Unity IAP's generated key holders GooglePlayTangle and AppleTangle (placeholder keys).
using System.Text;

namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return Encoding.ASCII.GetBytes("placeholder-google-play-public-key");
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return Encoding.ASCII.GetBytes("placeholder-apple-root-certificate");
        }
    }
}
