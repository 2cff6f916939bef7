// A plain stand-in for the Unity engine: the engine's own state (live objects, messages, lifecycle,
// Instantiate, Destroy, scene loads). Internal; the host drives it through StandIn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Object> destroyAtEndOfFrame = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> destroyLater = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static int deferring;
        static List<GameObject> deferred = new List<GameObject>();
        static int pendingLoad = -1;
        static AsyncOperation pendingLoadOperation;
        static readonly List<AsyncOperation> loadingOperations = new List<AsyncOperation>();
        internal static int loadedLevel;

        internal static void Reset()
        {
            objects.Clear();
            pendingStart.Clear();
            destroyAtEndOfFrame.Clear();
            destroyLater.Clear();
            scenes.Clear();
            prefabs.Clear();
            deferring = 0;
            deferred = new List<GameObject>();
            pendingLoad = -1;
            pendingLoadOperation = null;
            loadingOperations.Clear();
            loadedLevel = 0;
            messageCache.Clear();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (messageCache.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1) continue;
                    if (m == null || mi.GetParameters().Length == 1) m = mi;
                }
                if (m != null) break;
            }
            messageCache[(type, name)] = m;
            return m;
        }

        internal static bool Has(Component c, string name) { return c is MonoBehaviour && FindMethod(c.GetType(), name) != null; }

        // Calls a message on one script; an exception is logged and the frame goes on, as in Unity.
        // A message that is a coroutine (IEnumerator Start) is started as one unless the caller wants the routine.
        internal static object Call(Component c, string name, object arg, bool returnRoutine = false)
        {
            if (!(c is MonoBehaviour mb)) return null;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            object result;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
            try
            {
                result = m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException)
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not match");
                return null;
            }
            if (!returnRoutine && result is IEnumerator routine && !c.destroyed) return mb.StartCoroutine(routine);
            return result;
        }

        // SendMessage: every script on the object that has the method (disabled ones included).
        internal static bool Send(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !Has(c, name)) continue;
                received = true;
                Call(c, name, arg);
            }
            return received;
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferring > 0) deferred.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (deferring > 0) { if (!deferred.Contains(c.owner)) deferred.Add(c.owner); return; }
            RefreshComponent(c);
        }

        // Brings one component's Awake / OnEnable / OnDisable state in line with its object and flag.
        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.owner;
            if (c.destroyed || go == null || go.isAsset) return;
            if (deferring > 0) { if (!deferred.Contains(go)) deferred.Add(go); return; }
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (c is ParticleSystem ps) ps.OnAwakeFromEngine();
                Call(c, "Awake", null);
                if (c.destroyed || go.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && c.awoken && c.IsEnabledFlag;
            if (want == c.enabledState) return;
            c.enabledState = want;
            if (want)
            {
                if (c is MonoBehaviour && !c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
                Call(c, "OnEnable", null);
            }
            else
            {
                Call(c, "OnDisable", null);
                if (!active && c is MonoBehaviour mb) Scheduler.StopAll(mb);
            }
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            if (deferring > 0) { if (!deferred.Contains(go)) deferred.Add(go); return; }
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyed) RefreshHierarchy(child.gameObject);
        }

        internal static void Reparented(Transform t)
        {
            Transform p = t.parentTransform;
            if (p != null && p.gameObject.isAsset) { MakeAsset(t.gameObject); return; }
            RefreshHierarchy(t.gameObject);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        internal static IEnumerable<Transform> Descendants(Transform root, bool includeInactive)
        {
            if (!includeInactive && !root.gameObject.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.children.ToArray())
                foreach (Transform t in Descendants(child, includeInactive)) yield return t;
        }

        // Runs a builder with Awake / OnEnable held back, then sends them in creation order.
        internal static void Build(Action builder)
        {
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            deferring++;
            try { builder(); }
            finally { deferring--; }
            List<GameObject> made = deferred;
            deferred = outer;
            foreach (GameObject go in made)
            {
                if (go.destroyed) continue;
                if (deferring > 0) { deferred.Add(go); continue; }
                foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            }
            // objects touched but not made here (their children were refreshed above only if made here)
            foreach (GameObject go in made) if (!go.destroyed && deferring == 0) RefreshHierarchy(go);
        }

        internal static void RunStarts()
        {
            Component[] batch = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (Component c in batch)
            {
                if (c.destroyed || c.started) continue;
                if (!c.enabledState) continue;
                c.started = true;
                Call(c, "Start", null);
            }
        }

        // Update / LateUpdate / other per-frame messages to every started, enabled script.
        internal static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c.started && c.enabledState && !c.destroyed && Has(c, message)) Call(c, message, null);
            }
        }

        // A message to every script of every active object (OnApplicationPause, OnApplicationQuit).
        internal static void SendToAll(string message, object arg)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy) Send(go, message, arg);
        }

        // ---- find ----
        internal static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0 && path[i].Length > 0; i--)
                {
                    t = t.parentTransform;
                    if (t == null || t.name != path[i]) break;
                }
                if (i >= 0 && path[i].Length > 0) continue;
                if (rootOnly && t.parentTransform != null) continue;
                return go;
            }
            return null;
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0f) { if (!destroyAtEndOfFrame.Contains(obj)) destroyAtEndOfFrame.Add(obj); }
            else destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void RunDestroys()
        {
            for (int i = destroyLater.Count - 1; i >= 0; i--)
                if (destroyLater[i].Key <= Time.time) { destroyAtEndOfFrame.Add(destroyLater[i].Value); destroyLater.RemoveAt(i); }
            while (destroyAtEndOfFrame.Count > 0)
            {
                Object[] batch = destroyAtEndOfFrame.ToArray();
                destroyAtEndOfFrame.Clear();
                foreach (Object o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // In this stub a Transform takes its whole object down with it. Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (obj is GameObject go) DestroyGameObject(go, true);
            else if (obj is Transform tr) DestroyGameObject(tr.gameObject, true);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable", null); }
            if (c.awoken) Call(c, "OnDestroy", null);
            if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
            Scheduler.Forget(c);
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            List<Transform> all = new List<Transform>(Descendants(go.transform, true));
            foreach (Transform t in all) t.gameObject.dying = true;
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c.enabledState) { c.enabledState = false; Call(c, "OnDisable", null); }
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c.awoken) Call(c, "OnDestroy", null);
                    if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                    Scheduler.Forget(c);
                    c.destroyed = true;
                }
            foreach (Transform t in all)
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            if (detach && go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        // ---- scenes ----
        internal static void RegisterScene(int index, Action builder) { scenes[index] = builder; }

        internal static void RequestLoad(int index) { pendingLoad = index; pendingLoadOperation = null; }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation(index);
            loadingOperations.Add(op);
            return op;
        }

        // End of frame: async loads advance (0.9 until allowed to activate), then a requested load happens.
        internal static void RunSceneLoads()
        {
            foreach (AsyncOperation op in loadingOperations.ToArray())
            {
                // An async load reaches 0.9 at its first end of frame here, where Unity raises
                // progress gradually while the scene loads.
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                if (!op.allowSceneActivation || pendingLoad >= 0) continue;
                loadingOperations.Remove(op);
                pendingLoad = op.sceneIndex;
                pendingLoadOperation = op;
            }
            if (pendingLoad < 0) return;
            int index = pendingLoad;
            AsyncOperation done = pendingLoadOperation;
            pendingLoad = -1;
            pendingLoadOperation = null;
            LoadScene(index, true);
            if (done != null) { done.progress = 1f; done.isDone = true; }
        }

        internal static void LoadScene(int index, bool sendLevelLoaded)
        {
            Action builder;
            // An index with no registered builder throws here. In Unity, loading a scene missing
            // from the build logs an error and play goes on.
            if (!scenes.TryGetValue(index, out builder))
                throw new InvalidOperationException("Scene " + index + " has no builder (StandIn.RegisterScene).");
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transform.parentTransform != null) continue;
                if (!go.persistent) DestroyGameObject(go, true);
            }
            loadedLevel = index;
            Time.levelLoadTime = Time.time;
            Build(builder);
            if (!sendLevelLoaded) return;
            // As in Unity, the surviving objects and those of the new scene all hear of the load.
            foreach (GameObject root in objects.ToArray())
                if (!root.destroyed && root.transform.parentTransform == null)
                    foreach (Transform t in Descendants(root.transform, false))
                        Send(t.gameObject, "OnLevelWasLoaded", index);
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferring++;
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            GameObject clone;
            try
            {
                clone = CloneTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                clone.name = src.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null)
                {
                    t.parentTransform = parent;
                    parent.children.Add(t);
                    if (parent.gameObject.isAsset) MakeAsset(clone);
                }
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent == null) { t.localPos = src.transform.position; t.localRot = src.transform.rotation; }
            }
            finally
            {
                deferring--;
                deferred = outer;
            }
            if (deferring > 0) { foreach (Transform t in Descendants(clone.transform, true)) deferred.Add(t.gameObject); }
            else RefreshHierarchy(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                if (c is Transform st)
                {
                    Transform t = new Transform { localPos = st.localPos, localRot = st.localRot, localScl = st.localScl };
                    go.AttachTransform(t);
                    map[st] = t;
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
            }
            objects.Add(go);
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        // Copies what Unity serializes: engine components' own state, and a script's public and
        // [SerializeField] fields; references into the copied hierarchy point at the copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !Serialized(f) || f.IsLiteral || f.IsStatic) continue;
                    if (!SerializableValue(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool SerializableValue(Type type)
        {
            // Every struct passes here. Unity serializes its own value types and structs marked
            // [Serializable], not other structs.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            // Arrays of arrays or of lists, and multidimensional arrays, pass here, though Unity
            // serializes none of these.
            if (type.IsArray) return SerializableValue(type.GetElementType());
            // A list of lists or of arrays passes as well, which Unity does not serialize either.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return SerializableValue(type.GetGenericArguments()[0]);
            // Unity serializes the game's own [Serializable] classes, not the framework's collections.
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
            return !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object MapReference(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            return o != null && map.TryGetValue(o, out mapped) ? mapped : value;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Null stays null in the copy. Unity's serializer has no null for a plain
            // [Serializable] class field and gives the copy a new instance instead.
            if (value == null) return null;
            Type type = value.GetType();
            if (value is Object || type.IsValueType || value is string) return MapReference(value, map);
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (depth > 7 || type.Assembly == typeof(Object).Assembly) return value;
            // The copy takes the value's runtime type. Unity serializes a plain class by the
            // field's declared type, so a subclass's own fields are lost there.
            object obj = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && SerializableValue(f.FieldType)) f.SetValue(obj, CopyValue(f.GetValue(value), map, depth + 1));
            return obj;
        }
    }
}
