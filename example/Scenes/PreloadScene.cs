using UnityEngine;

public static partial class Scenes
{
    // Preload: loads the save, shows the policy popup until it is accepted, then goes to the main menu.
    static void BuildPreload()
    {
        Common();
        Go<Preload>("Preload").policyPopupPrefab = Res("PolicyPopup");
    }
}
