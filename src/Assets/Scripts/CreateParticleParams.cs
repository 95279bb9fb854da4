/*
 * Pairs an x, y position with the prefab to spawn there; in this class the values are set only by
 * the constructor.
 */
using UnityEngine;

internal class CreateParticleParams
{
    public CreateParticleParams(float x, float y, GameObject prefab)
    {
        X = x;
        Y = y;
        Prefab = prefab;
    }

    public float X { get; private set; }

    public float Y { get; private set; }

    public GameObject Prefab { get; private set; }
}
