/*
 * Destroys its game object once liveTimeMs of wall-clock time has passed since Start, checking on
 * each physics step.
 */
using System;
using UnityEngine;

public class DestroyAfterDuration : MonoBehaviour
{
    private DateTime start;

    public int liveTimeMs = 60000;

    // Use this for initialization
    void Start()
    {
        start = DateTime.Now;
    }

    void FixedUpdate()
    {
        var elapsed = DateTime.Now.Subtract(start).TotalMilliseconds;
        if (elapsed > liveTimeMs)
        {
            Destroy(this.gameObject);
        }
    }
}
