/*
 * Tests game start and camera motion. The loaded scene must place the walls at the screen edges,
 * lay bars from near the bottom to above the top, and show the pre-game UI. Start hides that UI
 * and holds the camera for about five seconds before it rises, and a later start reloads straight
 * into a running game. A theory checks that the camera's per-frame rise grows as the player nears
 * the top.
 */
using Assets.Scripts;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SceneLoadsThenStartBeginsTheGameAndALaterStartReloadsIt()
    {
        var bounds = ScreenHelper.GetBounds(Camera);
        Assert.Equal(bounds.Left, GameObject.Find("LeftWall").transform.position.x);
        Assert.Equal(bounds.Right, GameObject.Find("RightWall").transform.position.x);
        var barHeights = Engine.Objects.Where(o => o.GetComponent<BarScript>() != null).Select(o => o.transform.position.y).ToList();
        // Bars must start within 3 units of the screen bottom and reach past the top.
        Assert.True(barHeights.Min() < bounds.Bottom + 3 && barHeights.Max() > bounds.Top);
        Assert.False(Shows("btnReset"));
        Assert.True(Shows("PreGameUI"));
        Assert.Equal("Continue (0)", Game.continueManager.continueText.text);

        Run("start", "wait 4.9");
        Assert.False(Shows("PreGameUI"));
        Assert.Equal(0, Camera.transform.position.y);
        Run("wait 1");
        // About one second after the hold ends, the camera has risen 0.8 to 1 unit.
        Assert.InRange(Camera.transform.position.y, 0.8f, 1f);

        Run("wait 20", "start");
        Assert.Equal(0, Camera.transform.position.y);
        Assert.False(Shows("PreGameUI"));
        Assert.True(Game.IsGameStarted);
    }

    [Theory]
    [InlineData(0.05f, 10)]
    [InlineData(0.15f, 5)]
    [InlineData(0.25f, 2)]
    [InlineData(0.5f, 0)]
    public void CameraRisesFasterTheNearerThePlayerIsToTheTop(float fromTop, float speed)
    {
        var bounds = ScreenHelper.GetBounds(Camera);
        Player.transform.position = new Vector3(0, bounds.Top - fromTop * bounds.Height);
        Host.RunFrame();
        // The expected value treats one frame as a sixtieth of a second. For example, 0.05 from
        // the top gives 10 / 60 ≈ 0.1667, checked to 4 decimals.
        Assert.Equal(speed / 60, Camera.transform.position.y, 4);
    }
}
