// Stand-in for UnityEngine.GameObject (Unity is not rebuilt here): name, tag, active flag, parent and components.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.Add(this);
            }
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag is set; Unity also sends OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            // Unity makes components itself; a class without a parameterless constructor is left uninitialised.
            var component = typeof(T).GetConstructor(System.Type.EmptyTypes) != null
                ? (T)System.Activator.CreateInstance(typeof(T))
                : (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            // Unity returns a component only from an active object, its own included; this stub
            // returns its own even when inactive.
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }

            return Engine.Objects
                .Where(o => o.transform.parent == transform && o.activeInHierarchy)
                .Select(o => o.GetComponentInChildren<T>())
                .FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag gives null here, where Unity throws.
            return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            // Only this object's own components are cloned; Unity's Instantiate also copies child
            // objects.
            foreach (var component in components.Where(c => c != transform))
            {
                copy.Attach(component.Clone());
            }

            return copy;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }
}
