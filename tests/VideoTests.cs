/*
 * Drives a VideoScene by typing text commands such as play, wait, seek, rotate and send, and
 * checks what it prints, the player's status moves, the portrait and landscape controls and the
 * screen orientation. xUnit builds a new VideoTests for each test, so every test gets a fresh
 * scene and its own StringWriter. The constructor points Console.Out at that StringWriter, and
 * Dispose puts the earlier writer back. Run clears the buffer before each batch of commands, so
 * its result holds only that batch's output. AssertInOrder then checks that log lines appear in
 * sequence.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and types commands into it, as a user of the example does.
/// </summary>
public class VideoTests : IDisposable
{
    /// <summary>
    /// Saved so Dispose can restore it; without it, later tests and the runner would keep writing
    /// into this test's buffer.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly VideoScene scene;

    public VideoTests()
    {
        Console.SetOut(this.output);
        this.scene = new VideoScene();
    }

    public void Dispose()
    {
        Console.SetOut(this.console);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    private string Run(params string[] lines)
    {
        // Clearing the StringBuilder behind the StringWriter empties what ToString returns.
        this.output.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            this.scene.Run(line);
        }
        return this.output.ToString();
    }

    private VideoPlayerPlugin.Status Status
    {
        get { return this.scene.player.VideoStatus; }
    }

    private static void AssertInOrder(string text, params string[] parts)
    {
        // Each search starts at the previous match's index, so the parts must appear in the given
        // order. A missing part fails the assertion with the part's text.
        int at = 0;
        foreach (string part in parts)
        {
            at = text.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(at >= 0, "not found in order: " + part);
        }
    }

    [Fact]
    public void PlayGoesThroughEachStatusToPlaying()
    {
        string printed = this.Run("play eventmv01", "wait 3");
        AssertInOrder(printed, "-> InitVideo", "-> DownloadVideo", "-> InitVideoDone", "-> Buffering", "-> Playing");
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
        // Three seconds of waiting include the startup steps, so the test accepts two clock
        // readings.
        Assert.Contains(this.scene.portrait.TimeText.text, new[] { "00:02", "00:03" });
        Assert.True(this.scene.portrait.slider.interactable);
        Assert.True(this.scene.portrait.pauseButton.interactable);
        Assert.Contains("unknown video tag: nosuchtag", this.Run("play nosuchtag"));
    }

    [Fact]
    public void LoadWaitsForThePlayButton()
    {
        this.Run("load stream_010", "wait 1");
        // load stops at InitVideoDone and enables the init button instead of playing; start then
        // plays the loaded video.
        Assert.Equal(VideoPlayerPlugin.Status.InitVideoDone, this.Status);
        Assert.True(this.scene.portrait.initButton.interactable);
        this.Run("start", "wait 1");
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
        // A play asked for while the loaded video downloads plays it once it is ready.
        this.Run("stop", "load stream_010", "wait 0.02", "play stream_010", "wait 3");
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
    }

    [Fact]
    public void PauseHoldsTheTimeUntilResume()
    {
        this.Run("play eventmv01", "wait 3", "pause", "wait 1");
        string time = this.scene.portrait.TimeText.text;
        this.Run("wait 2");
        Assert.Equal(VideoPlayerPlugin.Status.Paused, this.Status);
        Assert.Equal(time, this.scene.portrait.TimeText.text);
        this.Run("resume", "wait 2");
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
        Assert.NotEqual(time, this.scene.portrait.TimeText.text);
        // A second pause while already Paused only warns and makes no second pause call into the
        // player.
        this.Run("pause");
        string printed = this.Run("pause");
        Assert.Contains("Warning", printed);
        Assert.DoesNotContain("Dordarel pause()", printed);
    }

    [Fact]
    public void StopPassesThroughDestoyVideo()
    {
        AssertInOrder(this.Run("play eventmv01", "wait 3", "stop"), "Playing -> DestoyVideo", "DestoyVideo -> UnInitialized");
    }

    [Fact]
    public void SeekLocksTheSliderForThreeSeconds()
    {
        this.Run("play eventmv01", "wait 3", "seek 0.5", "wait 1");
        Assert.Equal(VideoPlayerPlugin.Status.Buffering, this.Status);
        Assert.False(this.scene.portrait.slider.interactable);
        // Zero-padded mm:ss strings of equal width sort in time order, so this checks the clock is
        // at or past 01:02.
        Assert.True(string.CompareOrdinal(this.scene.portrait.TimeText.text, "01:02") >= 0);
        Assert.False(this.scene.fingerHelp.activeSelf);
        this.Run("wait 3");
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
        Assert.True(this.scene.portrait.slider.interactable);
        // A stop within the three seconds is kept.
        this.Run("seek 0.6", "wait 1", "stop", "wait 3");
        Assert.Equal(VideoPlayerPlugin.Status.UnInitialized, this.Status);
    }

    [Fact]
    public void PositionMovesTheSliderUnlessItIsHeld()
    {
        float seconds = 0;
        // The callback gets seconds: 0.5 of a 125000 ms duration is 62.5 s, shown as 01:02.
        this.scene.player.OnChangePosition = position => seconds = position;
        this.Run("send OnMovieDidReadyToPlay 125000", "send OnMovieDidChangePos 0.5");
        Assert.Equal(0.5f, this.scene.portrait.slider.value);
        Assert.Equal("01:02", this.scene.portrait.TimeText.text);
        Assert.Equal(62.5f, seconds);
        // While the slider is held, position updates still move the time text (0.6 * 125 = 75 s,
        // so 01:15) but leave the slider at 0.5.
        this.scene.player.OnSliderDown();
        this.Run("send OnMovieDidChangePos 0.6");
        Assert.Equal(0.5f, this.scene.portrait.slider.value);
        Assert.Equal("01:15", this.scene.portrait.TimeText.text);
    }

    [Fact]
    public void PlayEndInFullScreenReturnsToPortraitAndPlayStartsOver()
    {
        // Seeking to 0.9 in full screen and waiting runs the video to its end. The end returns the
        // screen to portrait and shows a finished message.
        string printed = this.Run("play eventmv01", "wait 3", "rotate", "wait 1", "seek 0.9", "wait 15");
        Assert.Contains("play finished", printed);
        Assert.Equal(VideoPlayerPlugin.Status.PlayFinished, this.Status);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal("動画の再生完了", this.scene.portrait.loadingText.text);
        // Playing again from PlayFinished first tears down the old video before the new one
        // starts.
        AssertInOrder(this.Run("play eventmv02", "wait 3"), "PlayFinished -> DestoyVideo", "-> UnInitialized", "-> Playing");
    }

    [Fact]
    public void FullScreenTurnsTheViewAndBack()
    {
        this.Run("play eventmv01", "wait 3");
        // The view size passed to the player differs by orientation, and Screen.width switches
        // between 1920 and 1080.
        Assert.Contains("changeViewSize(88, 0, 88, 100)", this.Run("rotate", "wait 1"));
        Assert.Equal(1920, Screen.width);
        Assert.True(this.scene.fullScreenCanvas.gameObject.activeSelf);
        Assert.True(this.scene.landscape.pauseButton.interactable);
        // The landscape controls mirror the portrait loading text.
        Assert.Equal(this.scene.portrait.loadingText.text, this.scene.landscape.loadingText.text);
        Assert.Contains("changeViewSize(0, 435, 0, 877)", this.Run("rotate", "wait 1"));
        Assert.Equal(1080, Screen.width);
        Assert.False(this.scene.fullScreenCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void ErrorsAreRetriedFiveTimesASecondApartThenReported()
    {
        // The downloads started by view keep failing. The first attempt plus five retries a second
        // apart make six downloadVideoData calls, so the error is reported only in the sixth
        // second.
        string printed = this.Run("view", "wait 5");
        Assert.DoesNotContain("play error", printed);
        printed += this.Run("wait 1");
        Assert.Equal(6, printed.Split("Dordarel downloadVideoData").Length - 1);
        Assert.Contains("play error", printed);
        // After the error, retry starts a new download and close destroys the view.
        Assert.Contains("Dordarel downloadVideoData", this.Run("retry"));
        Assert.Contains("Dordarel destroyVideoView()", this.Run("wait 7", "close"));
    }

    [Fact]
    public void BufferingOverThirtySecondsIsAnError()
    {
        // Buffering that ends after 10 s resets the timer, so 25 more seconds raise no error.
        this.Run("play eventmv01", "wait 3", "send OnPlayerDidBufferingBegin 0", "wait 10", "send OnPlayerDidBufferingEnd 100");
        Assert.DoesNotContain("play error", this.Run("wait 25"));
        Assert.Equal(VideoPlayerPlugin.Status.Playing, this.Status);
        // In full screen, buffering that lasts past 30 s (29 + 2) is an error that also returns
        // the screen to portrait. The last wait shows the error is not reported again.
        Assert.DoesNotContain("play error", this.Run("rotate", "wait 1", "send OnPlayerDidBufferingBegin 0", "wait 29"));
        Assert.Contains("play error", this.Run("wait 2"));
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.DoesNotContain("play error", this.Run("wait 31"));
    }

    [Fact]
    public void DebugControlsToggleTheMenuPlayAndView()
    {
        // mode alternates between pause and restart, and the label names the next action. view
        // alternates between destroying and creating the video view.
        this.Run("play eventmv01", "wait 3", "debug");
        Assert.True(this.scene.debugMenu.activeSelf);
        Assert.Contains("Dordarel pause()", this.Run("mode"));
        Assert.Equal("restart", this.scene.debugLabel.text);
        Assert.Contains("Dordarel restart()", this.Run("mode"));
        Assert.Equal("pause", this.scene.debugLabel.text);
        this.Run("view");
        Assert.Equal("init", this.scene.debugLabel.text);
        Assert.Equal(VideoPlayerPlugin.Status.UnInitialized, this.Status);
        Assert.Contains("createVideoView", this.Run("view"));
        Assert.Equal("destroy", this.scene.debugLabel.text);
    }

    [Fact]
    public void SdkNoticesShowAndKeepAPause()
    {
        // An SDK error notice is shown in the loading text as its name, a colon and the code.
        this.Run("play eventmv01", "wait 3", "send OnPlayerDidStopByPutvlError 3");
        Assert.Equal("PlayerDidStopByPutvlError : 3", this.scene.portrait.loadingText.text);
        this.Run("pause");
        // A size-change notice while paused sends pause again, so the video stays paused.
        Assert.Contains("Dordarel pause()", this.Run("send OnVideoSizeChanged"));
        Assert.Equal(VideoPlayerPlugin.Status.Paused, this.Status);
    }

    [Fact]
    public void StatusIsReportedOnlyWhenItChanges()
    {
        // Running no commands only clears the buffer, dropping anything printed while the scene
        // was built.
        this.Run();
        // Setting the status the player already has prints nothing, so the single expected line
        // comes from the move to Paused.
        this.scene.player.VideoStatus = VideoPlayerPlugin.Status.UnInitialized;
        this.scene.player.VideoStatus = VideoPlayerPlugin.Status.Paused;
        Assert.Equal("status: UnInitialized -> Paused 一時停止中" + Environment.NewLine, this.output.ToString());
    }

    [Fact]
    public void TeardownDestroysTheViewInPortrait()
    {
        // Closing from full screen destroys the view, returns the screen to portrait and resets
        // the status.
        this.Run("play eventmv01", "wait 1", "rotate", "wait 1");
        this.scene.Close();
        Assert.Contains("Dordarel destroyVideoView()", this.output.ToString());
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(VideoPlayerPlugin.Status.UnInitialized, this.scene.player.VideoStatus);
    }
}
