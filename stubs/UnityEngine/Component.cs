// Stand-in for the Unity engine: components, behaviours and the MonoBehaviour lifecycle.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [HideInCopy] GameObject owner;

        internal virtual void Attach(GameObject go)
        {
            owner = go;
            go.components.Add(this);
        }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.CompareTag(t); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return owner.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [HideInCopy] internal bool awoken;
        [HideInCopy] internal bool isEnabledNow;
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour b && awoken && gameObject.activeInHierarchy)
                {
                    if (value) b.DoEnable(); else b.DoDisable();
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
        [HideInCopy] internal bool started;
        [HideInCopy] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            return methods.GetOrAdd((type, name), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == key.Item2);
                    if (m != null) return m;
                }
                return null;
            });
        }

        /// <summary>Calls a lifecycle or message method by name, as the engine does; an exception is logged.</summary>
        internal object CallMethod(string name, params object[] args)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return null;
            try
            {
                object[] pass = m.GetParameters().Length == args.Length ? args : new object[m.GetParameters().Length];
                object result = m.Invoke(this, pass);
                if (result is IEnumerator routine) StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal void DoAwake()
        {
            awoken = true;
            Player.Add(this);
            CallMethod("Awake");
        }

        internal void DoEnable()
        {
            if (isEnabledNow) return;
            isEnabledNow = true;
            CallMethod("OnEnable");
        }

        internal void DoDisable()
        {
            if (!isEnabledNow) return;
            isEnabledNow = false;
            CallMethod("OnDisable");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            StopAllCoroutines();
            CancelInvoke();
            if (isEnabledNow) DoDisable();
            if (awoken) CallMethod("OnDestroy");
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // A method name that is not found leaves FindMethod null, so this throws a
            // NullReferenceException, where Unity logs an error and starts nothing; the method is
            // invoked with no arguments, and Unity's string overload can also pass one.
            return StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, new object[0]));
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.Runs(routine)) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.method == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { Player.Schedule(time, () => CallMethod(methodName), this, methodName); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Action repeat = null;
            repeat = () => { CallMethod(methodName); Player.Schedule(repeatRate, repeat, this, methodName); };
            Player.Schedule(time, repeat, this, methodName);
        }

        public void CancelInvoke() { Player.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Player.Cancel(this, methodName); }
        public bool IsInvoking(string methodName) { return Player.IsScheduled(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    /// <summary>
    /// The type argument is not kept, so nothing can learn from this attribute which component is
    /// required; in Unity, adding a component that carries it also adds the required one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
