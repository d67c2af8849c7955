using UnityEngine;

public class BatteryInfo
{
    private AndroidJavaObject intent;
    private string levelExtraKey = string.Empty;
    private string scaleExtraKey = string.Empty;
    private string statusExtraKey = string.Empty;

    /**
     * Take a look at the official BatteryManager documentation.
     * http://developer.android.com/reference/android/os/BatteryManager.html
     * */
    public enum Status
    {
        /// <summary>
        /// These numbers match BatteryManager's status constants, so the raw extra casts directly.
        /// </summary>
        UNKNOWN = 1,  
        CHARGING = 2,
        DISCHARGING = 3,
        NOT_CHARGING = 4,
        FULL = 5,
    }

    /**
     * In the case of using this manually. 
     * */
    public BatteryInfo()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        string actionBatteryChanged = intentClass.GetStatic<string>("ACTION_BATTERY_CHANGED");
        AndroidJavaObject intentFilter = new AndroidJavaObject("android.content.IntentFilter", actionBatteryChanged);
        // With a null receiver, registerReceiver returns the sticky battery intent as it stands
        // now, so level() and status() read this one snapshot rather than live values.
        intent = activity.Call<AndroidJavaObject>("registerReceiver", null, intentFilter);

        AndroidJavaClass batteryManager = new AndroidJavaClass("android.os.BatteryManager");
        levelExtraKey = batteryManager.GetStatic<string>("EXTRA_LEVEL");
        scaleExtraKey = batteryManager.GetStatic<string>("EXTRA_SCALE");
        statusExtraKey = batteryManager.GetStatic<string>("EXTRA_STATUS");
    }

    private static BatteryInfo instance = null;

    /**
     * In the case of using it as a singleton instance.
     * */
    public static BatteryInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BatteryInfo();
            }

            return instance;
        }
    }

    /**
     * Get an instant level of battery.
     * this will inform you the integer value between 0 and 100.
     * */
    public int level()
    {
        int level = intent.Call<int>("getIntExtra", levelExtraKey, 0);
        int scale = intent.Call<int>("getIntExtra", scaleExtraKey, 100);
        // Multiplying before dividing keeps integer precision, e.g. level 45 on scale 50 gives
        // 4500 / 50 = 90. A scale of 0 would throw.
        return level * 100 / scale;
    }

    /**
     * Get an instant status value of battery.
     * this status value be defined in BatteryManager.
     * */
    public Status status()
    {
        int value = intent.Call<int>("getIntExtra", statusExtraKey, (int)Status.UNKNOWN);
        // An int outside these values still casts, giving an unnamed Status.
        return (Status)value;
    }
}
