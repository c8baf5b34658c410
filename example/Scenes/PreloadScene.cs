using UnityEngine;

public static partial class Scenes
{
    // Preload: loads the save, shows the policy popup until it is accepted, then goes to the main menu.
    static void BuildPreload()
    {
        Common();
        Go<Preload>("Preload").policyPopupPrefab = Res("PolicyPopup");
        // Nothing in the code makes the notification manager: it lives from the start (a singleton, kept across scenes).
        NotificationManager.TouchInstance();
    }
}
