// Stand-in for UnityEngine.Collision (Unity is not rebuilt here): the other object of a touch.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }
}
