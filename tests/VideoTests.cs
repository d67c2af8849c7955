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
        this.output.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            this.scene.Run(line);
        }
        return this.output.ToString();
    }

    [Fact]
    public void TeardownDestroysTheViewInPortrait()
    {
        this.Run("play eventmv01", "wait 1", "rotate", "wait 1");
        this.scene.Close();
        Assert.Contains("Dordarel destroyVideoView()", this.output.ToString());
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(VideoPlayerPlugin.Status.UnInitialized, this.scene.player.VideoStatus);
    }
}
