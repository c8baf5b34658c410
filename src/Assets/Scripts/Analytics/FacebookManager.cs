/*
 * Keeps the Facebook SDK initialized and activated. On awake, and on each resume from pause, it
 * activates the app if FB.IsInitialized is already true; otherwise it starts initialization with
 * OnInitialized as the callback. When the callback sees initialization succeeded, it activates the
 * app and sends the A/B test group event.
 */
using Facebook.Unity;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class FacebookManager : UnitySingleton<FacebookManager> {

    protected override void OnAwake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(OnInitialized);
        }
    }

    private void OnInitialized()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            UnityEngine.Debug.Log("Facebook: Activate App");
            AnalyticsWrapper.SendABTestGroupEventFacebook();
        }
        else
        {
            UnityEngine.Debug.Log("Facebook: Failed to Initialize the Facebook SDK");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
        {
            if(FB.IsInitialized)
            {
                FB.ActivateApp();
        	}
            else
            {
                FB.Init(OnInitialized);
            }            
        }
    }
}
