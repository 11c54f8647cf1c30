// Stand-in for the phone's device services: the device model check (iPhone.IsIPhoneX, from the
// setting IPHONE_X=1/true) and local notifications (kept in a list and printed; nothing rings).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Hive
{
    public static class iPhone
    {
        public static bool IsIPhoneX
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("IPHONE_X");
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    public static class LocalNotifications
    {
        private static readonly Dictionary<string, (string Text, DateTime At)> _scheduled = new Dictionary<string, (string Text, DateTime At)>();

        /// <summary>
        /// A notification with the same id replaces the earlier one.
        /// </summary>
        public static void Schedule(string id, string text, DateTime at)
        {
            _scheduled[id] = (text, at);
            string time = at.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + (at.Kind == DateTimeKind.Utc ? " UTC" : "");
            Debug.Log("Notifications: " + id + " scheduled for " + time + ": " + text);
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications: all cancelled (" + _scheduled.Count + ")");
            _scheduled.Clear();
        }
    }
}
