/*
 * Plans local reminders again each time the app goes to the background: existing notifications are
 * cleared first, then one is scheduled for each entry of Intervals.
 */
using UnityEngine;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class NotificationManager : UnitySingleton<NotificationManager>
{
    const long DayInMilliseconds = 1000 * 60 * 60 * 24;
    readonly static long[] Intervals =
    {
        1, 3, 5, 10, 15
    };

    public static void ScheduleNotification(long multiplier)
    {
        Debug.Log("Schedule Notification");
        for (int i = 0; i < Intervals.Length; i++)
        {
            // The delay is the interval times the multiplier. With DayInMilliseconds the reminders
            // fall 1, 3, 5, 10 and 15 days later; 15 gives 1,296,000,000 ms. Index i is both the
            // notification id and the NOTIFICATION_i text key.
            long time = Intervals[i] * multiplier;
            string message = Localizer.GetText("NOTIFICATION_" + i); 
            LocalNotification.SendNotification(i, time, "Ignis", message, new Color32(0, 0, 0, 255), true, true, true, "app_icon", "local_notification_sound", "default");
        }
    }

    private static void ClearNotifications()
    {
        Debug.Log("Clear Notifications");
        LocalNotification.ClearNotifications();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
			ClearNotifications();

			ScheduleNotification(DayInMilliseconds);
        }
    }
}
