// Stand-in for UnityEngine.Object (Unity is not rebuilt here): names, Instantiate and Destroy.
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return original.Copy(null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Copy(parent);
        }

        public static void Destroy(GameObject obj)
        {
            Engine.Destroy(obj);
        }
    }
}
