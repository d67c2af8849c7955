// Stand-in for the Android device: Unity's player activity and message channel, and the sticky
// battery intent, whose extras come from the environment variables BATTERY_LEVEL, BATTERY_SCALE
// and BATTERY_STATUS. Reached through AndroidJavaObject by the Java names.
using System;
using System.Collections.Generic;
using android.content;
using android.os;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();

        /// <summary>
        /// Delivered at the next frame to the active object of that name.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.Later(() => GameObject.Find(gameObjectName)?.SendMessage(methodName, message));
        }
    }
}

namespace android.app
{
    public class Activity
    {
        /// <summary>
        /// For the battery action, the sticky battery intent as the environment gives it now.
        /// </summary>
        public Intent registerReceiver(object receiver, IntentFilter filter)
        {
            if (filter.action != Intent.ACTION_BATTERY_CHANGED) return null;
            Intent intent = new Intent();
            Put(intent, BatteryManager.EXTRA_LEVEL, "BATTERY_LEVEL");
            Put(intent, BatteryManager.EXTRA_SCALE, "BATTERY_SCALE");
            Put(intent, BatteryManager.EXTRA_STATUS, "BATTERY_STATUS");
            return intent;
        }

        private static void Put(Intent intent, string name, string variable)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            if (value != null) intent.extras[name] = int.Parse(value);
        }
    }
}

namespace android.content
{
    public class Intent
    {
        public const string ACTION_BATTERY_CHANGED = "android.intent.action.BATTERY_CHANGED";
        internal readonly Dictionary<string, int> extras = new Dictionary<string, int>();

        public int getIntExtra(string name, int defaultValue)
        {
            int value;
            return this.extras.TryGetValue(name, out value) ? value : defaultValue;
        }
    }

    public class IntentFilter
    {
        internal readonly string action;

        public IntentFilter(string action)
        {
            this.action = action;
        }
    }
}

namespace android.os
{
    public class BatteryManager
    {
        public const string EXTRA_LEVEL = "level";
        public const string EXTRA_SCALE = "scale";
        public const string EXTRA_STATUS = "status";
    }
}
