// Stand-in for the Unity engine's player loop: scene loading, life-cycle messages, frames, coroutines,
// Invoke, trigger events and the main-thread SynchronizationContext; written for this project's
// stand-in, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(float time, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static bool loading;
        private static readonly HashSet<(CharacterController, BoxCollider)> touching = new HashSet<(CharacterController, BoxCollider)>();
        private static readonly MainThreadContext mainThread = new MainThreadContext();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string SceneName { get; private set; }

        /// <summary>Every GameObject of the loaded scene, inactive ones included.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.ToList();

        /// <summary>Loads the scene asked for by SceneManager.LoadScene, if any.</summary>
        public static void LoadPendingScene()
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            string name = pendingScene;
            pendingScene = null;
            if (name == null) return;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyObject(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            SceneName = name;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Wake(c);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            LoadPendingScene();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            RunStarts();
            // Only Update is sent here each frame; Unity's loop also sends FixedUpdate and
            // LateUpdate, which this step does not send.
            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            RunStarts();
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed) Call(due.owner, due.method);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
                else StepCoroutine(coroutine);
                if (coroutine.done) coroutines.Remove(coroutine);
            }
            CheckTriggers();
            if (mainThread.RunPosted() > 0) Thread.Sleep(3);
            Input.EndFrame();
        }

        private static List<Behaviour> Behaviours() => objects.ToList().SelectMany(go => go.components.OfType<Behaviour>().ToList()).ToList();

        private static void RunStarts()
        {
            List<Behaviour> waiting;
            while ((waiting = Behaviours().Where(b => b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled).ToList()).Count > 0)
                foreach (Behaviour b in waiting)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        /// <summary>
        /// This stub never reads the value a routine yields, so every running coroutine advances
        /// one step per frame; Unity instead holds a routine on a yielded WaitForSeconds, WaitUntil
        /// or other instruction until that instruction is done.
        /// </summary>
        internal static void StepCoroutine(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext()) coroutine.done = true;
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogError(e.ToString());
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToList())
            {
                if (active) Wake(c);
                else if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Calls a message method by name, as Unity does, logging what it throws.</summary>
        internal static void Call(Component target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { args.FirstOrDefault() });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        /// <summary>Gives null serialized fields an instance, as Unity's loader does.</summary>
        internal static void InitSerializedFields(object target, int depth)
        {
            // Nesting stops past depth 5 here, while Unity's serializer goes down to 10 levels
            // before it stops.
            if (depth > 5) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) value = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        InitSerializedFields(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""), source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, including private unserialized ones, and the
                // copy shares the source's lists and arrays; Unity's Instantiate copies only
                // serialized fields and gives the copy its own lists and arrays.
                Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                clone.gameObject = copy;
                if (clone is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (Object clone in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(clone) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(clone, mapped);
        }

        /// <summary>
        /// Only an enabled CharacterController against an enabled trigger BoxCollider is tested, by
        /// whether the controller's position point lies in the box, once per frame, and only the
        /// trigger's object gets the messages; Unity tests the controller's whole capsule in the
        /// physics step, covers other collider pairs and also messages the controller's object.
        /// </summary>
        private static void CheckTriggers()
        {
            var controllers = objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<CharacterController>()).Where(c => c.enabled).ToList();
            var triggers = objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<BoxCollider>()).Where(b => b.enabled && b.isTrigger).ToList();
            foreach (var pair in touching.ToList())
                if (!controllers.Contains(pair.Item1) || !triggers.Contains(pair.Item2))
                {
                    touching.Remove(pair);
                    if (!pair.Item2.destroyed) pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1);
                }
            foreach (CharacterController controller in controllers)
                foreach (BoxCollider trigger in triggers)
                {
                    bool inside = trigger.Contains(controller.transform.position);
                    bool wasInside = touching.Contains((controller, trigger));
                    if (inside && !wasInside)
                    {
                        touching.Add((controller, trigger));
                        trigger.gameObject.SendMessage("OnTriggerEnter", controller);
                    }
                    else if (inside) trigger.gameObject.SendMessage("OnTriggerStay", controller);
                    else if (wasInside)
                    {
                        touching.Remove((controller, trigger));
                        trigger.gameObject.SendMessage("OnTriggerExit", controller);
                    }
                }
        }

        /// <summary>Unity's main-thread context: async continuations run in the frame loop.</summary>
        private class MainThreadContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue((d, state));
            }

            public int RunPosted()
            {
                List<(SendOrPostCallback, object)> work;
                lock (posted)
                {
                    work = posted.ToList();
                    posted.Clear();
                }
                foreach (var (callback, state) in work) callback(state);
                return work.Count;
            }
        }
    }
}
