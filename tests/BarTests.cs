/*
 * Checks how a bar tiles its texture: the tiling follows the bar's length-to-thickness ratio over
 * the texture's width-to-height ratio, times its texture scale. A bar the level lays has a texture
 * scale of 1. It also checks that DestroyMe removes its object by the next frame, and that Logger2
 * writes each line after a time of day with milliseconds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BarTests : GameTest
{
    [Fact]
    public void BarTilesItsTextureByItsLengthAndTextureScale()
    {
        var barsPrefabs = GameObject.Find("BarsPrefabs").GetComponent<BarsPrefabs>();
        Assert.Same(barsPrefabs.GetBar("BarDirt1"), barsPrefabs.GetBarAtIdx(13));
        var bar = BarScript.InstantiateWithRandomTextureScale(barsPrefabs.GetBar("BarDirt1"), 0.3f, 0.3f);
        bar.transform.localScale = new Vector3(3, 0.25f, 0.25f);
        bar.GetComponent<Renderer>().material.mainTexture = new Texture2D(2, 3);
        Host.RunFrame();

        var tiling = bar.GetComponent<Renderer>().material.GetTextureScale("_MainTex");
        // Scale 3 by 0.25 gives 12, and a 2×3 texture gives 2/3, so x = 12 / (2/3) × 0.3 = 5.4,
        // while y is just the texture scale 0.3.
        Assert.Equal(12 / (2f / 3) * 0.3f, tiling.x, 4);
        Assert.Equal(0.3f, tiling.y, 4);
    }

    [Fact]
    public void BarWithoutATextureScaleTilesAtScaleOne()
    {
        Host.RunFrame();
        var bar = Engine.Objects.First(o => o.name == "BarBrick1(Clone)");
        var scale = bar.transform.localScale;
        var tiling = bar.GetComponent<Renderer>().material.GetTextureScale("_MainTex");
        Assert.Equal(1, bar.GetComponent<BarScript>().textureScale);
        // With the 1×1 texture from GameScene, the texture ratio is 1, so x tiling equals the
        // scale ratio.
        Assert.Equal(scale.x / scale.y, tiling.x, 4);
    }

    [Fact]
    public void DestroyMeRemovesItsObjectAndLoggerWritesATimedLine()
    {
        var obj = new GameObject("Doomed");
        obj.AddComponent<DestroyHandler>().DestroyMe();
        Host.RunFrame();
        Assert.DoesNotContain(obj, Engine.Objects);

        Logger2.Log("hello");
        // Multiline lets ^ and $ match each line inside the whole captured output.
        Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d\.\d{3}: hello$", RegexOptions.Multiline), Output.ToString());
    }
}
