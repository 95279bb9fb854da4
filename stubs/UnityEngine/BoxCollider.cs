// Stand-in for UnityEngine.BoxCollider (Unity is not rebuilt here): collisions come from the host.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
    }
}
