/*
 * Checks touches with eatables and the chest. The player eating one scores a point, plays a sound
 * and removes it. Any other object touching it only makes it fall. Reaching the chest scores 100,
 * shows the win text, sets off one more fireworks object after four seconds and keeps the camera
 * still. The reset button appears later, the player is kept above the view's bottom, and reset
 * brings back the starting camera, score and no chest.
 */
using Assets.Scripts;
using System.Linq;
using UnityEngine;
using Xunit;

public class EatAndWinTests : GameTest
{
    [Fact]
    public void PlayerEatsAnEatable()
    {
        Run("start");
        PutEatableByThePlayer();
        // The count is taken after placing the eatable, so it includes that one.
        var eatables = Count<Eatable>();

        // The placed eatable is at the player's spot, at distance 0, so "hit" picks it unless
        // another lies just as close.
        Run("hit Eatable", "wait 1");
        Assert.Equal("Score: 1", Text("ScoreText"));
        Assert.Contains(GameObject.Find("EatSFX").GetComponents<AudioSource>(), sound => sound.isPlaying);
        Assert.Equal(eatables - 1, Count<Eatable>());
    }

    [Fact]
    public void EatableTouchedByAnythingButThePlayerFalls()
    {
        var eatable = PutEatableByThePlayer();
        var bar = Engine.Objects.First(o => o.GetComponent<BarScript>() != null);
        Engine.SendCollision(bar, eatable);
        Run("wait 1");
        Assert.True(eatable.GetComponent<Rigidbody>().useGravity);
        Assert.Contains(eatable, Engine.Objects);
        Assert.Equal("Score: 0", Text("ScoreText"));
    }

    [Fact]
    public void TouchingTheChestWinsTheGame()
    {
        Run("start");
        Host.Execute("climb 90");
        // "climb 90" owes 5400 frames, but this loop stops as soon as a chest exists.
        while (Count<Chest>() == 0)
        {
            Host.RunFrame();
        }

        // "wait 0" resets the count and clears climbing, so the player stops being pinned before
        // touching the chest.
        Run("wait 0", "hit Chest");
        var cameraY = Camera.transform.position.y;
        var fireworks = Engine.Objects.Count(o => o.name.StartsWith("Fireworks"));
        Run("wait 1");
        Assert.Equal("Score: 100", Text("ScoreText"));
        Assert.True(GameObject.Find("ChestSFX").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Congratulations!!!\r\nYou are on top of the world!", MiddleText);
        Run("wait 4");
        Assert.Equal(fireworks + 1, Engine.Objects.Count(o => o.name.StartsWith("Fireworks")));
        Assert.Equal(cameraY, Camera.transform.position.y);
        Assert.False(Shows("btnReset"));
        Run("wait 10");
        Assert.True(Shows("btnReset"));

        // The player is put 20 units under the win-time camera height; one frame later it must be
        // back above the view's bottom.
        Player.transform.position = new Vector3(0, cameraY - 20);
        Host.RunFrame();
        Assert.True(Player.transform.position.y > ScreenHelper.GetBounds(Camera).Bottom);
        Run("reset");
        Assert.Equal(0, Camera.transform.position.y);
        Assert.Equal(0, Count<Chest>());
        Assert.Equal("Score: 0", Text("ScoreText"));
    }
}
