/*
 * Keeps a bar's texture tiled in proportion to its shape, and removes the bar once it falls well
 * below the visible screen. InstantiateWithRandomTextureScale may set textureScale on a new
 * instance before Start runs. Start then applies the tiling from textureScale. FixedUpdate checks
 * each physics step whether the bar has dropped more than a sixth of the screen height below the
 * bottom edge.
 */
using System;
using Assets.Scripts;
using UnityEngine;

public class BarScript : MonoBehaviour
{

    private Camera camera;
    private BoxCollider collider;
    private Rigidbody rb;
    private Renderer renderer;
    private ScreenBounds screenBounds;

    public float textureScale;
    private const float TEXTURE_TEST_TIME = 1f;
    private float textureTestTimeElapsed;
    private float textureTestScale = 5;

    // Use this for initialization
    void Start()
    {
        // A scale of 0 is treated as unset and replaced by 1.
        if (textureScale == 0)
        {
            //Default texture scale is 1, tiling will cover entire surface of the bar
            textureScale = 1;
        }

        var gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerScript>();
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        renderer = GetComponent<Renderer>();
        screenBounds = ScreenHelper.GetBounds(camera);
        SetTiling();

        collider = GetComponent<BoxCollider>();
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        var screenBounds = ScreenHelper.GetBounds(camera);

        // Example: with Bottom = -5 and Height = 12, the bar is destroyed once its y is below -7.
        if (this.transform.position.y < screenBounds.Bottom - screenBounds.Height / 6)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    /// <summary>
    /// Every second, steps textureTestScale down by shrinking amounts: 0.5 while above 1.99, then
    /// 0.1, 0.05 and 0.01. It clamps the applied value at 0.01 and shows it on screen. For example,
    /// 5 goes 4.5 ... 2.0, 1.5, 1.4.
    /// </summary>
    private void TextureTest()
    {
        textureTestTimeElapsed += Time.deltaTime;
        if (textureTestTimeElapsed > TEXTURE_TEST_TIME)
        {
            textureTestTimeElapsed = 0;

            if (textureTestScale > 1.99)
            {
                textureTestScale -= 0.5f;
            }
            else if (textureTestScale > 0.5)
            {
                textureTestScale -= 0.1f;
            }
            else if (textureTestScale > 0.1)
            {
                textureTestScale -= 0.05f;
            }
            else
            {
                textureTestScale -= 0.01f;
            }


            this.textureScale = Math.Max(0.01f, textureTestScale);
            SetTiling();
            MiddleTextController.SetText(name + " - " + textureTestScale, 5f, false);
        }
    }

    private void SetTiling()
    {
        var scale = this.transform.localScale;
        var texture = renderer.material.mainTexture;
        // Texture aspect ratio, e.g. 256 by 128 gives 2.
        var ratio = (float)texture.width / texture.height;

        //Calculate ratio of bar width/length. Ratio = 2 => the bar is 2 times longer than it is wide
        var barRatio = scale.x / scale.y;

        //Set tiling on texture so that there is no stretching and apply textureScale (the bigger the textureScale, the smaller the tiles)
        var x = barRatio / ratio;

        SetTextureScale(renderer.material, new Vector2(x * textureScale, 1 * textureScale));

    }

    private void SetTextureScale(Material material, Vector2 scale)
    {
        // The same scale goes to every texture property of the material, not only the main
        // texture.
        var props = material.GetTexturePropertyNames();
        foreach (var prop in props)
        {
            material.SetTextureScale(prop, scale);
        }
    }

    /// <summary>
    /// Because textureScale is set right after Instantiate, Start sees a non-zero value and keeps
    /// it instead of defaulting to 1.
    /// </summary>
    public static GameObject InstantiateWithRandomTextureScale(GameObject prefab, float from, float to)
    {
        var bar = Instantiate(prefab);
        bar.GetComponent<BarScript>().textureScale = UnityEngine.Random.Range(from, to);
        return bar;
    }
}
