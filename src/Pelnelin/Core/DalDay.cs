/*
 * Counts whole calendar days since the first open. That date is stored in PlayerPrefs as an
 * invariant yyyy-MM-dd string. GetFirstOpenDate calls Init, so the first read on a fresh device
 * stores today and GetCurrentDay returns 0. Only dates are compared, so a first open at 23:59
 * makes the next morning day 1.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Pelnelin
{
    // Days since the game was first opened on this device.
    public static class DalDay
    {
        private const string FirstOpenDateKey = "DalDay.FirstOpenDate";
        private const string DateFormat = "yyyy-MM-dd";

        // The clock; tests may replace it to move the day.
        public static Func<DateTime> Now = () => DateTime.Now;

        public static void Init()
        {
            if (!PlayerPrefs.HasKey(FirstOpenDateKey))
            {
                PlayerPrefs.SetString(FirstOpenDateKey, Now().Date.ToString(DateFormat, CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }
        }

        public static string GetFirstOpenDate()
        {
            Init();
            return PlayerPrefs.GetString(FirstOpenDateKey);
        }

        public static int GetCurrentDay()
        {
            DateTime firstOpen = DateTime.ParseExact(GetFirstOpenDate(), DateFormat, CultureInfo.InvariantCulture);
            // If Now is moved back before the first open date, the result is a negative day.
            return (int)(Now().Date - firstOpen).TotalDays;
        }
    }
}
