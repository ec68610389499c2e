// Stand-in for the Unity engine: game objects, their components and the activation rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The objects without a parent, in creation order: the loaded scenes' content.</summary>
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        [ThreadStatic] static List<Type> fillPath;

        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        /// <summary>Stands for unknown scene content: it has whatever component or child the scripts ask it for.</summary>
        internal bool placeholder;
        bool active = true;

        /// <summary>
        /// Any string can be stored as the tag here, unlike Unity, where tag is a property that
        /// throws when set to a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object made here gets a RectTransform as its first component, unlike Unity,
            // where a new game object gets a plain Transform.
            RectTransform t = new RectTransform();
            t.Attach(this);
            Roots.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, RectTransform source)
        {
            this.name = name;
            new RectTransform().Attach(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }
        /// <summary>
        /// The scene here is built from the root object's name, unlike Unity, where it is the scene
        /// the object was loaded or created in, whatever its root is called.
        /// </summary>
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.name); } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            bool after = activeInHierarchy;
            if (!before && after) Activate();
            else if (before && !after) Deactivate();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Subtree()) yield return go;
        }

        internal void Activate()
        {
            foreach (GameObject go in Subtree().ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    // An earlier Awake may have hidden this object (a scene's prefab stays asleep).
                    if (!go.activeInHierarchy) break;
                    if (!b.awoken) b.DoAwake();
                    if (b.enabled && !b.destroyed) b.DoEnable();
                }
        }

        internal void Deactivate()
        {
            foreach (GameObject go in Subtree().ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    b.StopAllCoroutines();
                    if (b.enabled && b.awoken && b.isEnabledNow) b.DoDisable();
                }
        }

        /// <summary>Runs Awake and OnEnable for a tree built without them (an instantiated copy).</summary>
        internal void RunAwake()
        {
            if (activeInHierarchy) Activate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            FillPlaceholders(c);
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                b.DoAwake();
                if (b.enabled && !b.destroyed) b.DoEnable();
            }
            return c;
        }

        /// <summary>
        /// The blank placeholder for scene content: each null serialized reference field of a component
        /// or game object type gets a new child named after the field, never the same type twice on one path;
        /// a null serialized list or array gets an empty one.
        /// </summary>
        static void FillPlaceholders(Component c)
        {
            fillPath = fillPath ?? new List<Type>();
            fillPath.Add(c.GetType());
            try
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector))) continue;
                        Type ft = f.FieldType;
                        Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                        if (f.GetValue(c) == null && element != null && Serializable(element))
                        {
                            f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                            continue;
                        }
                        bool isGo = ft == typeof(GameObject);
                        if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.ContainsGenericParameters)) continue;
                        if (f.GetValue(c) != null || fillPath.Contains(ft)) continue;
                        GameObject child = new GameObject(f.Name) { placeholder = true };
                        child.transform.SetParent(c.transform, false);
                        object value = isGo ? child : (object)child.AddComponent(ft);
                        f.SetValue(c, value);
                    }
                }
            }
            finally { fillPath.RemoveAt(fillPath.Count - 1); }
        }

        /// <summary>What the engine can keep in a scene: a list of anything else stays null.</summary>
        static bool Serializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t != typeof(object) && t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace == "UnityEngine";
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
            // On a placeholder object a missing non-abstract component is created and returned
            // here, unlike Unity, where GetComponent never adds a component and gives null when
            // none is found.
            if (found == null && placeholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) found = AddComponent(type);
            return found;
        }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            return found == null && placeholder ? GetComponent<T>() : found;
        }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        /// <summary>
        /// includeInactive defaults to true here, unlike Unity, where this overload defaults to
        /// false and skips inactive objects unless asked.
        /// </summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = true)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                b.CallMethod(methodName, value == null ? new object[0] : new[] { value });
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (GameObject go in Subtree().ToArray()) go.SendMessage(methodName, value);
        }

        /// <summary>An active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject found = root.Subtree().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws for a tag the
        /// project does not define.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Roots.ToArray().SelectMany(r => r.Subtree()).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name, (RectTransform)null);
            copy.active = active;
            copy.placeholder = placeholder;
            copy.tag = tag;
            copy.layer = layer;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                if (c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                map[c] = cc;
            }
            map[transform] = copy.transform;
            foreach (Transform child in transform.children)
            {
                GameObject cc = child.gameObject.CloneTree(map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            // OnDisable runs while the whole tree still exists, as a script's may reach its children.
            if (activeInHierarchy) Deactivate();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.Skip(1).Reverse().ToArray()) c.DestroyNow();
            Transform t = transform;
            t.Detach();
            t.destroyed = destroyed = true;
            Roots.Remove(this);
        }
    }
}
