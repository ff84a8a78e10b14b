// Stand-in for the Unity player loop: the host (stubs/Player) and the tests step frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Time.deltaTime is fixed and a run repeats the
        /// same way each time; in Unity the frame time varies with the device and load.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> s_objects = new List<GameObject>();
        static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        /// <summary>Empties the scene and the clock, and reloads the player preferences from their folder.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_objects) g.m_destroyed = true;
            foreach (MonoBehaviour b in s_behaviours) b.m_destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_destroys.Clear();
            Time.Reset();
            Input.ClearTouches();
            Random.Reset();
            Physics.Reset();
            Resources.Reset();
            AudioListener.volume = 1;
            PlayerPrefs.Load();
        }

        /// <summary>Runs frames of FrameTime until the given seconds of host time have passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i < n; i++) Step(FrameTime);
        }

        /// <summary>One frame: Start, Update, Invoke, coroutines, LateUpdate, physics, then the destroys due.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            for (int i = 0; i < s_behaviours.Count; i++)
            {
                MonoBehaviour b = s_behaviours[i];
                if (!b.m_started && b.m_awoken && Live(b)) { b.m_started = true; Call(b, "Start", null, false); }
            }
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (b.m_started && Live(b)) Call(b, "Update", null, false);
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (KeyValuePair<string, float> due in b.m_invokes.Where(i => i.Value <= Time.time).ToArray())
                {
                    if (!b.m_invokes.Remove(due)) continue;
                    Call(b, due.Key, null, false);
                }
            }
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                foreach (Coroutine c in b.m_coroutines.ToArray()) if (!b.m_destroyed && b.gameObject.activeInHierarchy) Advance(c);
            }
            foreach (MonoBehaviour b in s_behaviours.ToArray()) if (b.m_started && Live(b)) Call(b, "LateUpdate", null, false);
            // Physics is stepped once per frame with the frame's delta, after LateUpdate; Unity
            // steps it at a fixed timestep before Update, zero or more times in a frame.
            Physics.Simulate(Time.deltaTime, s_objects.Where(g => !g.m_destroyed && g.activeInHierarchy).ToList());
            var due2 = s_destroys.Where(d => d.Value <= Time.time).ToList();
            foreach (var d in due2) { s_destroys.Remove(d); DestroyNow(d.Key); }
        }

        static bool Live(MonoBehaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            s_behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            b.m_awoken = true;
            Call(b, "Awake", null, false);
            if (!b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null, false);
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (b.m_destroyed || b.gameObject.activeInHierarchy != nowActive) continue;
                if (nowActive && !b.m_awoken) Awake(b);
                else
                {
                    if (!nowActive) b.StopAllCoroutines();
                    if (b.enabled) Call(b, nowActive ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        /// <summary>Calls a message method by name, as Unity does: any visibility, on the most derived class.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(b.GetType(), name, withArg);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + "." + name + withArg;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (m.GetParameters().Length == 0 || (withArg && m.GetParameters().Length == 1)))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Runs a coroutine until its next wait that is not over yet; every yield waits at least one frame.</summary>
        internal static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                object w = c.m_wait;
                if (w != null && c.m_frame == Time.frameCount) return;
                if (w is WaitForSeconds && Time.time < c.m_resumeTime) return;
                // The frame waits for a pending download, so that a run does not depend on the network's pace.
                if (w is WWW) ((WWW)w).Wait();
                if (w is Coroutine && !((Coroutine)w).m_done) return;
                IEnumerator top = c.m_stack.Peek();
                c.m_wait = null;
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.m_done = true;
                    c.m_owner.m_coroutines.Remove(c);
                    return;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { c.m_done = true; c.m_owner.m_coroutines.Remove(c); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) c.m_resumeTime = Time.time + ((WaitForSeconds)y).m_seconds;
                // Any yielded object not handled above resumes on the next frame; Unity treats
                // some yield instructions otherwise, for example WaitForEndOfFrame resumes later
                // in the same frame.
                c.m_wait = y ?? NextFrame;
                c.m_frame = Time.frameCount;
            }
        }
        static readonly object NextFrame = new object();

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                if (g.activeInHierarchy) ActivationChanged(g, false);
                foreach (Transform child in g.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                if (g.transform.m_parent != null) g.transform.m_parent.m_children.Remove(g.transform);
                foreach (Component c in g.m_components) DestroyComponent(c);
                g.m_destroyed = true;
                s_objects.Remove(g);
                return;
            }
            Component comp = (Component)obj;
            if (comp is MonoBehaviour && ((MonoBehaviour)comp).enabled && comp.gameObject.activeInHierarchy) Call((MonoBehaviour)comp, "OnDisable", null, false);
            DestroyComponent(comp);
            comp.gameObject.m_components.Remove(comp);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_awoken) Call(b, "OnDestroy", null, false);
                b.StopAllCoroutines();
                b.CancelInvoke();
                s_behaviours.Remove(b);
            }
            c.m_destroyed = true;
        }

        // ---- Instantiate: copies a tree with Unity's serialization rules; references inside it point into the copy.

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            Register(copy);
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.m_localPosition = source.transform.m_localPosition;
            copy.transform.m_localRotation = source.transform.m_localRotation;
            copy.transform.m_localScale = source.transform.m_localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(copy);
                copy.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        static void Register(GameObject g)
        {
            g.m_isAsset = false;
            s_objects.Add(g);
            foreach (Component c in g.m_components) if (c is MonoBehaviour) s_behaviours.Add((MonoBehaviour)c);
            foreach (Transform child in g.transform.m_children) Register(child.gameObject);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Takes every struct, while Unity serializes a custom struct only when it carries
            // [Serializable], so an unmarked one is copied here but left at its default by Unity's
            // Instantiate.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy; Unity's serializer does not keep null for a
            // serialized array, list or custom class field and gives an empty or new one instead.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) return mapped;
                if (o is Material) return new Material((Material)o);
                return o;
            }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList)
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            // Copies the object as its runtime type; without SerializeReference, Unity serializes
            // by the field's declared type, so an instance of a subclass comes back as the base
            // class.
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
