/*
 * Makes a collectible that tumbles at random. A Player touch gives one point, plays a random eat
 * sound and starts a shrink. Any other contact turns gravity on. The object is removed when it
 * falls more than a sixth of a screen below the bottom edge.
 */
using Assets.Scripts;
using UnityEngine;

public class Eatable : MonoBehaviour
{
    private Camera camera;
    private bool destroying;
    private AudioSource[] eatSfxs;

    // Use this for initialization
    void Start()
    {
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        var rb = GetComponent<Rigidbody>();
        // Random.Range with int arguments excludes the maximum, so each axis gets a whole value
        // from -3 to 2.
        rb.angularVelocity = new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3));

        // Every AudioSource on EatSFX is collected so that one can be picked at random for each
        // bite.
        this.eatSfxs = GameObject.Find("EatSFX").GetComponents<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            destroying = true;
            var gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
            var gameController = gameControllerObject.GetComponent<GameControllerScript>();
            gameController.scoreManager.AddScore(1);

            // A sound is picked from the array by random index.
            var eatSfx = eatSfxs[UnityEngine.Random.Range(0, eatSfxs.Length)];
            if (eatSfx != null)
                eatSfx.Play();
        }
        else
        {
            this.gameObject.GetComponent<Rigidbody>().useGravity = true;
        }
    }

    void FixedUpdate()
    {
        var screenBounds = ScreenHelper.GetBounds(camera);

        if (this.transform.position.y < screenBounds.Bottom - screenBounds.Height / 6)
        {
            Destroy(this.gameObject);
            return;
        }

        if (destroying)
        {
            var scale = gameObject.transform.localScale;
            if (scale.x < 0.1)
            {
                Destroy(this.gameObject);
                return;
            }

            // Shrinks to 80 percent per physics step until scale.x falls under 0.1.
            gameObject.transform.localScale = new Vector3(scale.x * 0.8f, scale.y * 0.8f, scale.z * 0.8f);
        }
    }
}
