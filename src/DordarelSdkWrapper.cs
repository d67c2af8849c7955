/*
 * Forwards each call, under its Java method name and with its arguments unchanged, to one native
 * plugin object, and returns the plugin's bool and int answers as they come. Initialize must run
 * before any other method, since each of them calls through the plugin field, which stays null
 * until then and would throw NullReferenceException.
 */
using UnityEngine;

//--------------------------------------------------
// Dordarel SDK 呼び出しクラス
//--------------------------------------------------
public class DordarelSdkWrapper
{
    private AndroidJavaObject plugin;

    /// <summary>
    /// Creates the native plugin for the current activity. Its answers come back as Unity
    /// messages to the object named in CreateVideoView.
    /// </summary>
    public void Initialize()
    {
        // The plugin's constructor takes the running activity, read from UnityPlayer's static
        // currentActivity field.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        this.plugin = new AndroidJavaObject("com.dordarel.sdk.DordarelPlugin", activity);
    }

    /// <summary>
    /// The four ints are passed on as they are; no check is made that left is less than right or
    /// top less than bottom.
    /// </summary>
    public void CreateVideoView(string gameObjectName, int left, int top, int right, int bottom)
    {
        this.plugin.Call("createVideoView", gameObjectName, left, top, right, bottom);
    }

    public void DestroyVideoView()
    {
        this.plugin.Call("destroyVideoView");
    }

    public bool IsVideoViewCreated()
    {
        return this.plugin.Call<bool>("isVideoViewCreated");
    }

    public void DownloadVideoData(string s, string a, string d, string e, string apiKey)
    {
        this.plugin.Call("downloadVideoData", s, a, d, e, apiKey);
    }

    public void Play()
    {
        this.plugin.Call("play");
    }

    public void Pause()
    {
        this.plugin.Call("pause");
    }

    public void Restart()
    {
        this.plugin.Call("restart");
    }

    public bool IsPlaying()
    {
        return this.plugin.Call<bool>("isPlaying");
    }

    public void Seek(float position)
    {
        this.plugin.Call("seek", position);
    }

    public void ChangeViewSize(int left, int top, int right, int bottom)
    {
        this.plugin.Call("changeViewSize", left, top, right, bottom);
    }

    public int VideoWidth()
    {
        return this.plugin.Call<int>("videoWidth");
    }

    public int VideoHeight()
    {
        return this.plugin.Call<int>("videoHeight");
    }
}
