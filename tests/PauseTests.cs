/*
 * Tests pausing through console commands. Pause stops time and the camera and shows the pause
 * panel, resume restores them, and exit requests quit. The back key and backgrounding pause a
 * running game, while the back key quits when no game runs or the game is already paused.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void PauseStopsTimeUntilResumeAndExitQuits()
    {
        Run("start", "pause", "wait 10");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shows("PausePanel(Clone)"));
        // Ten seconds pass, but with time stopped the camera has not risen.
        Assert.Equal(0, Camera.transform.position.y);

        Run("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shows("PausePanel(Clone)"));
        Run("pause", "exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackKeyAndBackgroundPauseAGameAndTheBackKeyQuitsOtherwise()
    {
        Run("escape");
        Assert.True(Engine.QuitRequested);
        Engine.QuitRequested = false;

        Run("start", "background");
        Assert.Equal(0, Time.timeScale);
        // After resuming, the back key pauses the game instead of quitting.
        Run("resume", "escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shows("PausePanel(Clone)"));
        Assert.False(Engine.QuitRequested);
        Run("escape");
        Assert.True(Engine.QuitRequested);
    }
}
