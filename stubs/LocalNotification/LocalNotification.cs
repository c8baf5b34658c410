// Stand-in for the Unity Android local notification plugin's LocalNotification (not available here): prints each call.
using UnityEngine;
using UnityEngine.Analytics;

public static class LocalNotification
{
    /// <summary>
    /// Only prints the arguments; unlike the plugin, it schedules no Android notification, so
    /// nothing appears after delayMs.
    /// </summary>
    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound,
        bool vibrate, bool lights, string bigIcon, string soundName, string channel)
    {
        Host.Log.WriteLine("LocalNotification SendNotification: id=" + id + " delayMs=" + delayMs
            + " title=" + ParamFormat.OneLine(title) + " message=" + ParamFormat.OneLine(message)
            + " bgColor=(" + bgColor.r + "," + bgColor.g + "," + bgColor.b + "," + bgColor.a + ")"
            + " sound=" + sound + " vibrate=" + vibrate + " lights=" + lights
            + " bigIcon=" + ParamFormat.OneLine(bigIcon) + " soundName=" + ParamFormat.OneLine(soundName)
            + " channel=" + ParamFormat.OneLine(channel));
    }

    public static void ClearNotifications()
    {
        Host.Log.WriteLine("LocalNotification ClearNotifications");
    }
}
