// Stand-in for the Unity engine (not Unity): the host loop. One Frame call runs Start and Update,
// the due Invokes and coroutines, then the destroys of that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeTime;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public static class Host
    {
        private class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();

        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Forgets every object and pending call, as a new scene would.
        /// </summary>
        public static void Reset()
        {
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Resources.Clear();
        }

        /// <summary>
        /// Advances every active object by one frame of deltaTime seconds.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            time += deltaTime;
            frameCount++;
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // Only Start and Update are called each frame. This stub never calls LateUpdate,
            // unlike Unity, which calls it on every active, enabled script after all the Updates
            // of the frame.
            foreach (MonoBehaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Call(b, "Update", null);
                }
            }
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.target.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (inv.due > time) continue;
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.due += Math.Max(inv.rate, deltaTime);
                Call(inv.target, inv.method, null);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (frameCount >= c.resumeFrame && time >= c.resumeTime && (c.waitFor == null || c.waitFor.done))
                {
                    Advance(c);
                    if (c.done) coroutines.Remove(c);
                }
            }
            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, rate = rate });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The owner's activity is not checked here. On an inactive object the routine still
            // runs to its first yield and is then dropped at the next Frame. Unity instead refuses
            // to start a coroutine on an inactive object and logs an error.
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            // As in Unity, the routine runs at once up to its first yield.
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.resumeFrame = frameCount + 1;
                c.resumeTime = y is WaitForSeconds w ? time + w.seconds : 0f;
                c.waitFor = y as Coroutine;
                return;
            }
            c.done = true;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyNow(c);
                }
                go.destroyed = true;
                go.transform.SetParentQuiet(null);
                return;
            }
            // Destroying a Transform on its own is not refused in this stub: the Transform is
            // marked destroyed while its object keeps it in its list. Unity instead logs an error
            // and leaves the Transform in place.
            Component comp = (Component)obj;
            if (comp is MonoBehaviour mb && mb.awakened)
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awakened) return;
            mb.awakened = true;
            behaviours.Add(mb);
            Call(mb, "Awake", null);
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable for the scripts of a tree that became active or not.
        /// </summary>
        internal static void ActivationChanged(GameObject go)
        {
            bool now = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (now && !mb.awakened) Awaken(mb);
                else if (mb.awakened && mb.enabled) Call(mb, now ? "OnEnable" : "OnDisable", null);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a method by name, public or not, passing value when the method takes one.
        /// Returns whether the script has such a method.
        /// </summary>
        internal static bool Call(Component target, string method, object value)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try
                {
                    m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    // An exception from a script method is rethrown to whoever called Call. During
                    // Frame this skips the rest of that frame, unlike Unity, which logs the
                    // exception and goes on with the other scripts.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Instantiate: a deep copy of the tree, with references inside it pointed at the copies.
        /// As in Unity, public and [SerializeField] fields are copied; the rest start anew.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy) ActivationChanged(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.active = src.active;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.SetParentQuiet(parent);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Any value that Remap does not map is copied as the same reference, so a
                    // Dictionary or a class instance ends up shared by the original and the copy.
                    // Unity instead copies [Serializable] class values and leaves types it cannot
                    // serialize, such as Dictionary, at their field initializer.
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (value is IList list && (value is Array || value.GetType().IsGenericType))
            {
                IList copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (value is Array) copy[i] = Remap(list[i], map);
                    else copy.Add(Remap(list[i], map));
                }
                return copy;
            }
            return value;
        }
    }
}
