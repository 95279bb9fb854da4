/*
 * Writes messages to the Unity console, prefixed with the local time to the millisecond.
 */
using System;
using UnityEngine;

public class Logger2
{
    public static void Log(string message)
    {
        Debug.Log(DateTime.Now.ToString("HH:mm:ss.fff") + ": " + message);
    }
}
