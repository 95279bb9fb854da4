// Stand-in for UnityEngine.Rigidbody (Unity is not rebuilt here): its settings are kept, no physics runs.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;

        public RigidbodyConstraints constraints { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool useGravity { get; set; }
    }
}
