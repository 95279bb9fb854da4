// Stand-in for UnityEngine.MonoBehaviour (Unity is not rebuilt here): Engine calls its Start, FixedUpdate, Update and timers.
namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            return copy;
        }
    }
}
