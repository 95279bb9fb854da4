// Stand-in for UnityEngine.Input (Unity is not rebuilt here): the keys the host pressed for this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }
}
