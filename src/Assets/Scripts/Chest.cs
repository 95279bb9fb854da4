/*
 * Drives the winning chest. It spins slowly in place. When the Player touches it, it awards 100
 * points, plays its sound, raises the game-won event and then shrinks away. Any other contact
 * turns gravity on so it falls, and it is removed once below the screen.
 */
using Assets.Scripts;
using UnityEngine;

public class Chest : MonoBehaviour
{
    private Camera camera;
    private bool destroying;
    private AudioSource chestSfx;

    // Use this for initialization
    void Start()
    {
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        var rb = GetComponent<Rigidbody>();
        // Spins at 0.5 radians per second about the vertical axis only.
        rb.angularVelocity = new Vector3(0f, 0.5f, 0f);

        chestSfx = GameObject.Find("ChestSFX").GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // The shrinking itself happens in FixedUpdate, driven by this flag.
            destroying = true;
            var gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
            var gameController = gameControllerObject.GetComponent<GameControllerScript>();
            gameController.scoreManager.AddScore(100);
            chestSfx.Play();
            gameController.RaiseGameWon();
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

            // Scales by 0.8 per physics step, so from scale 1 it is under 0.1 after 11 steps
            // (0.8^11 ≈ 0.086), and the next step destroys it.
            gameObject.transform.localScale = new Vector3(scale.x * 0.8f, scale.y * 0.8f, scale.z * 0.8f);
        }
    }
}
