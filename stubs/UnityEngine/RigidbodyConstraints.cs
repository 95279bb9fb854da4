// Stand-in for UnityEngine.RigidbodyConstraints (Unity is not rebuilt here).
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32
    }
}
