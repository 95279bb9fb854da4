/*
 * Holds the bar prefabs and returns one either by prefab name or by level index, wrapping around
 * the array.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarsPrefabs : MonoBehaviour
{
    public GameObject[] bars;
    private Dictionary<string, GameObject> barMap;

    public GameObject GetBar(string name)
    {
        // The name map is built lazily on the first lookup. Null entries are skipped, duplicate
        // names make Dictionary.Add throw, and an unknown name throws KeyNotFoundException.
        if (barMap == null)
        {
            InitializeBarMap();
        }

        return barMap[name];
    }

    private void InitializeBarMap()
    {
        barMap = new Dictionary<string, GameObject>();
        foreach (var bar in bars)
        {
            if (bar != null)
            {
                barMap.Add(bar.name, bar);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject GetBarAtIdx(int levelIdx)
    {
        // Example: with 3 bars, index 4 returns bars[1].
        return bars[levelIdx % bars.Length];
    }
}
