/*
 * Opens the game's store page: the App Store link with the app id on iOS and macOS players, and
 * the Play Store link with the package name on every other platform.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class ShareAndRate
    {
        // Opens the game's page in the platform's store.
        public static void GoToAppPage(string iosAppId, string androidPackage)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id" + iosAppId);
            }
            else
            {
                Application.OpenURL("market://details?id=" + androidPackage);
            }
        }
    }
}
