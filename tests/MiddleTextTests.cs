/*
 * Tests the centred message: a text stays for its life span in seconds, and the panel behind it
 * shows only when asked. When texts overlap, the text clears only after the longest running span
 * ends.
 */
using Xunit;

public class MiddleTextTests : GameTest
{
    [Fact]
    public void SetTextShowsATextForItsLifeSpanWithTheBackgroundWhenAsked()
    {
        MiddleTextController.SetText("Hello", 1, true);
        Assert.Equal("Hello", MiddleText);
        Assert.True(Shows("MiddlePanel"));
        Run("wait 1.1");
        Assert.Equal(string.Empty, MiddleText);
        Assert.False(Shows("MiddlePanel"));
    }

    [Fact]
    public void OverlappingTextsHideWhenTheLastOneEnds()
    {
        MiddleTextController.SetText("First", 2);
        MiddleTextController.SetText("Second", 1);
        Assert.False(Shows("MiddlePanel"));
        Run("wait 1.5");
        // Second outlives its own 1 s span because First's 2 s span is still running.
        Assert.Equal("Second", MiddleText);
        Run("wait 1");
        Assert.Equal(string.Empty, MiddleText);
    }
}
