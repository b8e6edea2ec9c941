// Stand-in for the Unity engine: the core that the public types share (object registry, messages by reflection,
// the component lifecycle, coroutines, Destroy, Instantiate and the order of one frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly object s_lock = new object();
        static readonly SortedDictionary<int, Object> s_objects = new SortedDictionary<int, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_destroyQueue = new List<(Object, float)>();
        internal static bool s_buildingAsset;
        static int s_suspend;
        static float s_fixedTimeLeft;


        // ---- registry
        internal static void RegisterObject(Object o) { lock (s_lock) s_objects[o.GetInstanceID()] = o; }
        static void Unregister(Object o) { lock (s_lock) s_objects.Remove(o.GetInstanceID()); }
        internal static List<Object> LiveObjects(Type type) { lock (s_lock) return s_objects.Values.Where(o => !o.m_destroyed && type.IsInstanceOfType(o)).ToList(); }
        internal static IEnumerable<GameObject> SceneGameObjects() => LiveObjects(typeof(GameObject)).Cast<GameObject>().Where(g => !g.m_isAsset);
        static List<MonoBehaviour> Running() =>
            LiveObjects(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(b => !(b.m_gameObject is null) && !b.m_gameObject.m_isAsset && b.m_awoken && b.isActiveAndEnabled).ToList();

        // ---- messages
        static MethodInfo[] Methods(Type type, string name)
        {
            lock (s_methods)
            {
                if (!s_methods.TryGetValue((type, name), out var found))
                {
                    var list = new List<MethodInfo>();
                    for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                    s_methods[(type, name)] = found = list.ToArray();
                }
                return found;
            }
        }

        // Calls the named method (private too) with the argument if it takes one. Engine messages without an argument
        // need a method without parameters; SendMessage without a value also reaches a one-parameter method (given its default).
        internal static object Invoke(Component target, string name, object arg, bool logMissing = false) => Invoke(target, name, arg, out _, logMissing, false);
        static object Invoke(Component target, string name, object arg, out bool found, bool logMissing, bool anyArity)
        {
            found = false;
            if (!(target is MonoBehaviour)) return null;
            var methods = Methods(target.GetType(), name);
            var pick = arg != null
                ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                : methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? (anyArity ? methods.FirstOrDefault() : null);
            if (pick == null)
            {
                if (logMissing) Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            found = true;
            var ps = pick.GetParameters();
            var args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return pick.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static bool Call(Component c, string name, object arg = null, bool anyArity = false) { Invoke(c, name, arg, out bool found, false, anyArity); return found; }

        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.m_isAsset || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_components.ToArray()) if (!c.m_destroyed) any |= Call(c, name, arg, true);
            return any;
        }

        // ---- lifecycle: brings Awake/OnEnable/OnDisable up to date with active and enabled states
        internal static void Refresh(GameObject go)
        {
            if (s_suspend > 0 || go.m_isAsset || go.m_destroyed) return;
            foreach (var c in go.m_components.ToArray()) RefreshComponent(c);
            foreach (var child in go.transform.m_children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            var go = c.m_gameObject;
            if (s_suspend > 0 || c.m_destroyed || go.m_isAsset) return;
            if (go.activeInHierarchy && !c.m_awoken) { c.m_awoken = true; Call(c, "Awake"); }
            if (c is MonoBehaviour mb && !go.activeInHierarchy) foreach (var co in mb.m_coroutines.ToArray()) StopCoroutine(co);
            if (!(c is Behaviour b) || !c.m_awoken || c.m_destroyed) return;
            bool want = b.enabled && go.activeInHierarchy;
            if (want && !b.m_enableSent) { b.m_enableSent = true; Call(b, "OnEnable"); }
            else if (!want && b.m_enableSent) { b.m_enableSent = false; Call(b, "OnDisable"); }
        }

        // ---- destruction
        internal static void QueueDestroy(Object o, float time) => s_destroyQueue.Add((o, time));

        static void ProcessDestroyQueue()
        {
            List<(Object obj, float time)> due;
            while ((due = s_destroyQueue.Where(d => d.time <= Time.time).ToList()).Count > 0)
            {
                s_destroyQueue.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due) if (!d.obj.m_destroyed) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            switch (o)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Collect(go, tree);
                    foreach (var g in tree) foreach (var c in g.m_components.ToArray()) Disable(c);
                    foreach (var g in tree) foreach (var c in g.m_components.ToArray()) Kill(c);
                    foreach (var g in tree) { g.m_destroyed = true; Unregister(g); }
                    go.transform.m_parent?.m_children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    Disable(c);
                    Kill(c);
                    c.m_gameObject.m_components.Remove(c);
                    break;
                default:
                    o.m_destroyed = true;
                    Unregister(o);
                    break;
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.m_children.ToArray()) Collect(child.gameObject, into);
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb) foreach (var co in mb.m_coroutines.ToArray()) StopCoroutine(co);
            if (c is Behaviour b && b.m_enableSent) { b.m_enableSent = false; Call(b, "OnDisable"); }
        }

        static void Kill(Component c)
        {
            if (c.m_destroyed) return;
            if (c.m_awoken) Call(c, "OnDestroy");
            c.m_destroyed = true;
            Unregister(c);
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_gameObject is null || owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            c.m_stack.Push(routine);
            owner.m_coroutines.Add(c);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.m_done = true;
            c.m_owner.m_coroutines.Remove(c);
            s_coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            c.m_lastStepFrame = Time.frameCount;
            c.m_resumeTime = float.NegativeInfinity;
            c.m_atEndOfFrame = false;
            c.m_waitFor = null;
            while (!c.m_done)
            {
                var top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(c); return; }
                if (c.m_done) return;
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { StopCoroutine(c); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.m_resumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.m_atEndOfFrame = true; return;
                    case Coroutine other: if (other.m_done) continue; c.m_waitFor = other; return;
                    case IEnumerator nested: c.m_stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_atEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.m_lastStepFrame >= Time.frameCount || Time.time < c.m_resumeTime || (c.m_waitFor != null && !c.m_waitFor.m_done))) continue;
                Step(c);
            }
        }

        // ---- Instantiate: copies the objects, then remaps references among the copies
        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                var map1 = new Dictionary<Object, Object> { [original] = copy };
                CopyFields(original, copy, map1, original.GetType().Assembly == typeof(Object).Assembly);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            bool building = s_buildingAsset;
            s_buildingAsset = false;
            s_suspend++;
            GameObject root;
            try
            {
                root = CopyTree(srcGo, map);
                root.name = srcGo.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
                var t = root.transform;
                if (at.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = at.Value.pos;
                    t.rotation = at.Value.rot;
                }
                else if (parent != null)
                {
                    if (worldStays) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
                    t.SetParent(parent, worldStays);
                }
            }
            finally { s_suspend--; s_buildingAsset = building; }
            Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_components)
                if (!(c is Transform) && !c.m_destroyed)
                {
                    var copy = go.AddRaw(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                    map[c] = copy;
                }
            foreach (Transform child in src.transform)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.m_parent = go.transform;
                go.transform.m_children.Add(copy.transform);
            }
            return go;
        }

        // Engine types copy their data but for their [NonSerialized] play state; the game's types copy what Unity
        // serializes (public or [SerializeField] fields).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (allFields ? !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f))
                        f.SetValue(dst, allFields ? Remap(f.GetValue(src), map) : CloneValue(f.GetValue(src), map, depth));
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        internal static bool IsSerializableType(Type t)
        {
            // Any struct counts as serializable here, while Unity serializes a field of the game's
            // own struct type only when that struct is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or List whose elements are themselves arrays or Lists passes this check,
            // unlike Unity, which does not serialize nested containers such as jagged arrays or
            // lists of lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out var copy) ? copy : v;

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy; Unity's serializer without
                // [SerializeReference] cannot hold null for an array, list or [Serializable] class
                // field, so a copy made by Instantiate gets an empty or newly constructed one
                // instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(CloneValue(item, map, depth + 1));
                    return l;
            }
            var type = v.GetType();
            if (type.IsValueType || depth > 7) return type.IsValueType ? v : null;
            // The copy is made of the value's runtime type, so an instance of a derived class
            // stays derived; Unity without [SerializeReference] serializes such a field by its
            // declared type, and a derived instance comes back as the base class.
            var obj = RuntimeHelpers.GetUninitializedObject(type);
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(obj, null);
            CopyFields(v, obj, map, false, depth + 1);
            return obj;
        }

        // Unity's serializer leaves no serialized array, list or [Serializable] class field of a script null: a new component
        // holds empty ones (a scene's values then replace them).
        internal static void FillSerializedFields(object obj, int depth = 0)
        {
            for (var t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (!IsSerialized(f) || ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || f.GetValue(obj) != null) continue;
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (depth < 7)
                    {
                        var v = RuntimeHelpers.GetUninitializedObject(ft);
                        ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(v, null);
                        FillSerializedFields(v, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
        }

        // ---- frames
        internal static void RunFrame(float seconds)
        {
            Time.Advance(seconds);
            SceneManagement.SceneManager.LoadPending();
            RunStarts();
            s_fixedTimeLeft += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_fixedTimeLeft >= Time.fixedDeltaTime)
            {
                s_fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Running()) if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            foreach (var b in Running()) if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "Update");
            ResumeCoroutines(false);
            foreach (var b in Running()) if (b.m_started && b.isActiveAndEnabled && !b.m_destroyed) Call(b, "LateUpdate");
            ResumeCoroutines(true);
            ProcessDestroyQueue();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Running().Where(b => !b.m_started).ToList();
                if (todo.Count == 0) return;
                foreach (var b in todo)
                    if (!b.m_started && b.isActiveAndEnabled && !b.m_destroyed) { b.m_started = true; Call(b, "Start"); }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var b in LiveObjects(typeof(MonoBehaviour)).Cast<MonoBehaviour>())
                if (!(b.m_gameObject is null) && !b.m_gameObject.m_isAsset && b.m_gameObject.activeInHierarchy) Call(b, message, arg);
        }

        internal static void DestroyAll(Func<GameObject, bool> which)
        {
            foreach (var go in LiveObjects(typeof(GameObject)).Cast<GameObject>().ToList())
                if (!go.m_destroyed && go.transform.m_parent is null && which(go)) DestroyNow(go);
        }

        internal static void Reset()
        {
            DestroyAll(go => true);
            foreach (var c in s_coroutines.ToArray()) StopCoroutine(c);
            s_destroyQueue.Clear();
            lock (s_lock)
            {
                foreach (var o in s_objects.Values) o.m_destroyed = true;
                s_objects.Clear();
            }
            s_fixedTimeLeft = 0f;
        }
    }
}
