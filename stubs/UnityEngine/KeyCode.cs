// Stand-in for UnityEngine.KeyCode (Unity is not rebuilt here): the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }
}
