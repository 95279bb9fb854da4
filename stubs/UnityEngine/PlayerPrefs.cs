// Stand-in for UnityEngine.PlayerPrefs (Unity is not rebuilt here): ints kept for the process.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Kept in memory only, unlike Unity, which persists them.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out var value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }
}
