// Stand-in for the native Dordarel streaming video SDK, a Java class on the device with a server
// behind it. It logs each call with its arguments, answers through UnityPlayer.UnitySendMessage
// (delivered at the next frame), and plays a clip of ClipLengthMs that advances with game time.
// Reached only through AndroidJavaObject.
using System;
using System.Globalization;
using System.Linq;
using com.unity3d.player;
using UnityEngine;

namespace com.dordarel.sdk
{
    public class DordarelPlugin
    {
        /// <summary>
        /// The clip's length in milliseconds.
        /// </summary>
        public static int ClipLengthMs = 125000;

        private string gameObjectName;
        private int left;
        private int top;
        private int right;
        private int bottom;
        private bool viewCreated;
        private bool playing;
        private float positionMs;

        public DordarelPlugin(android.app.Activity activity)
        {
            Log("DordarelPlugin", activity);
            Engine.EachFrame += this.Advance;
        }

        public void createVideoView(string gameObjectName, int left, int top, int right, int bottom)
        {
            Log("createVideoView", gameObjectName, left, top, right, bottom);
            this.gameObjectName = gameObjectName;
            this.SetInsets(left, top, right, bottom);
            this.viewCreated = true;
            this.positionMs = 0;
            this.Send("OnDordarelSdkReady");
        }

        public void destroyVideoView()
        {
            Log("destroyVideoView");
            this.viewCreated = false;
            this.playing = false;
        }

        public bool isVideoViewCreated()
        {
            Log("isVideoViewCreated");
            return this.viewCreated;
        }

        /// <summary>
        /// Without a video key (d) the server has nothing to give, and the player gets an error.
        /// </summary>
        public void downloadVideoData(string s, string a, string d, string e, string apiKey)
        {
            Log("downloadVideoData", s, a, d, e, apiKey);
            if (string.IsNullOrEmpty(d))
            {
                this.Send("OnPlayerDidError", "no video key");
            }
            else
            {
                this.Send("OnInitVodComplete");
            }
        }

        public void play()
        {
            Log("play");
            this.playing = true;
            this.Send("OnPlayerDidBufferingBegin", "0");
            this.Send("OnVideoSizeChanged");
            this.Send("OnMovieDidReadyToPlay", ClipLengthMs.ToString(CultureInfo.InvariantCulture));
            this.Send("OnPlayerDidBufferingEnd", "100");
        }

        public void pause()
        {
            Log("pause");
            this.playing = false;
            this.Send("OnMovieDidPause");
        }

        public void restart()
        {
            Log("restart");
            this.playing = true;
            this.Send("OnMovieDidResume");
        }

        public bool isPlaying()
        {
            Log("isPlaying");
            return this.playing;
        }

        /// <summary>
        /// The position is a fraction of the clip, from 0 to 1.
        /// </summary>
        public void seek(float position)
        {
            Log("seek", position);
            this.positionMs = position * ClipLengthMs;
            this.Send("OnMovieDidSeekComplete");
        }

        public void changeViewSize(int left, int top, int right, int bottom)
        {
            Log("changeViewSize", left, top, right, bottom);
            this.SetInsets(left, top, right, bottom);
            this.Send("OnVideoSizeChanged");
        }

        public int videoWidth()
        {
            Log("videoWidth");
            return Screen.width - this.left - this.right;
        }

        public int videoHeight()
        {
            Log("videoHeight");
            return Screen.height - this.top - this.bottom;
        }

        private void SetInsets(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        /// <summary>
        /// Each frame of play moves the clip on by the frame's game time, until its end.
        /// </summary>
        private void Advance()
        {
            if (!this.playing) return;
            this.positionMs = Math.Min(this.positionMs + Engine.FixedStep * 1000, ClipLengthMs);
            this.Send("OnMovieDidChangePos", (this.positionMs / ClipLengthMs).ToString(CultureInfo.InvariantCulture));
            if (this.positionMs >= ClipLengthMs)
            {
                this.playing = false;
                this.Send("OnMovieDidPlayEnd");
            }
        }

        private void Send(string methodName, string message = "")
        {
            UnityPlayer.UnitySendMessage(this.gameObjectName, methodName, message);
        }

        private static void Log(string method, params object[] args)
        {
            Debug.Log(string.Format("Dordarel {0}({1})", method, string.Join(", ", args.Select(arg => Convert.ToString(arg, CultureInfo.InvariantCulture)))));
        }
    }
}
