// Stand-in for Unity's player loop, scenes, time, coroutines, input and console (Engine is stand-in only;
// Time, Application, Debug, WaitForSeconds, Input and KeyCode keep Unity's names). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the host fills Scenes with one builder a level, loads one and steps frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        public static readonly List<Action> Scenes = new List<Action>();

        /// <summary>
        /// Every line that a player would see or hear, as it is printed.
        /// </summary>
        public static event Action<string> Printed = delegate { };

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static int levelToLoad = -1;

        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        private static long frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            Printed(line);
        }

        /// <summary>
        /// Destroys every object not kept with DontDestroyOnLoad, then builds the level.
        /// </summary>
        public static void Load(int level)
        {
            levelToLoad = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad)
                    DestroyNow(go);
            }
            Application.loadedLevel = level;
            Time.levelStart = Time.time;
            Scenes[level]();
        }

        public static void Step()
        {
            Input.NextFrame();
            Time.deltaTime = FrameTime;
            RunStarts();
            // FixedUpdate runs exactly once a frame here, while Unity runs it zero or more times a
            // frame to keep pace with real elapsed time.
            ForEach("FixedUpdate");
            Physics.CheckTriggers();
            // Coroutines resume before Update in this stub, while Unity resumes yield null and
            // WaitForSeconds after all Update calls of the frame.
            RunRoutines();
            RunStarts();
            // No LateUpdate is sent here, though Unity calls it on every enabled behaviour after
            // Update.
            ForEach("Update");
            GUI.BeginFrame();
            // OnGUI runs once a frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            ForEach("OnGUI");
            GUI.EndFrame();
            while (toDestroy.Count > 0)
            {
                Object[] destroying = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in destroying)
                    DestroyNow(obj);
            }
            frame++;
            Time.time = frame * FrameTime;
            if (levelToLoad >= 0)
                Load(levelToLoad);
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled && behaviour.awoken)
                        running.Add(behaviour);
                }
            }
            return running;
        }

        private static void ForEach(string message)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, message);
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour behaviour in Running())
                {
                    if (!behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = true;
                        any = true;
                        Call(behaviour, "Start");
                    }
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine();
            routine.owner = owner;
            routine.body = body;
            if (Advance(routine))
                routines.Add(routine);
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            if (wait != null)
                routine.resumeAt = Time.time + wait.seconds - FrameTime / 2;
            return true;
        }

        /// <summary>
        /// A coroutine stops when its object is destroyed or inactive.
        /// </summary>
        private static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                object current = routine.body.Current;
                WWW www = current as WWW;
                if (current is WaitForSeconds && Time.time < routine.resumeAt || www != null && !www.isDone)
                    continue;
                if (!Advance(routine))
                    routines.Remove(routine);
            }
        }

        internal static List<GameObject> Hierarchy(GameObject root, bool activeOnly)
        {
            List<GameObject> found = new List<GameObject>();
            found.Add(root);
            for (int i = 0; i < found.Count; i++)
            {
                foreach (Transform child in found[i].transform.children)
                {
                    if (!activeOnly || child.gameObject.activeSelf)
                        found.Add(child.gameObject);
                }
            }
            return found;
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive)
                return;
            foreach (GameObject member in Hierarchy(go, true))
            {
                foreach (Component component in member.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (active)
                        Wake(component);
                    else if (behaviour != null && behaviour.awoken && behaviour.enabled)
                        Call(behaviour, "OnDisable");
                }
            }
        }

        /// <summary>
        /// Awake once, then OnEnable, as the object becomes active.
        /// </summary>
        internal static void Wake(Component component)
        {
            GUIText text = component as GUIText;
            if (text != null)
                text.Show();
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.destroyed)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Call(behaviour, "OnEnable");
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            List<Component> components = new List<Component>();
            if (go == null)
            {
                components.Add((Component)obj);
                go = ((Component)obj).gameObject;
            }
            else
            {
                foreach (GameObject member in Hierarchy(go, false))
                    components.AddRange(member.components);
            }
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || !behaviour.awoken)
                    continue;
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "OnDisable");
                Call(behaviour, "OnDestroy");
            }
            foreach (Component component in components)
                component.destroyed = true;
            if (obj != go)
            {
                go.components.Remove((Component)obj);
                return;
            }
            foreach (GameObject member in Hierarchy(go, false))
            {
                member.destroyed = true;
                objects.Remove(member);
            }
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null))
                parent.children.Remove(go.transform);
        }

        /// <summary>
        /// Copies the hierarchy with new component instances, public and [SerializeField] fields copied and
        /// references into the hierarchy pointed at the copies. The copy has no parent and wakes at once.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyObject(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            copy.SetActive(source.activeSelf);
            return copies[original];
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.SetActive(ReferenceEquals(parent, null) ? false : source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component copied = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(copied);
                copies[component] = copied;
            }
            foreach (Transform child in source.transform.children)
                CopyObject(child.gameObject, copy.transform, copies);
            return copy;
        }

        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every public field is copied, [NonSerialized] ones included, while Unity's
                    // Instantiate copies only the fields it serializes.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        field.SetValue(copy, Map(field.GetValue(source), copies));
                }
            }
        }

        private static object Map(object value, Dictionary<Object, Object> copies)
        {
            Object obj = value as Object;
            Object copy;
            if (!ReferenceEquals(obj, null))
                return copies.TryGetValue(obj, out copy) ? copy : obj;
            Array array = value as Array;
            // Arrays of other element types, lists and class instances come back as the same
            // reference, so the original and the copy share them; Unity's Instantiate gives the
            // copy its own copies of serialized arrays and lists.
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                return value;
            Array mapped = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                mapped.SetValue(Map(array.GetValue(i), copies), i);
            return mapped;
        }

        /// <summary>
        /// Found by name on the most derived type first, private and "new" methods included.
        /// </summary>
        private static MethodInfo Find(Type type, string name, int parameterCount)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, parameterCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static MethodInfo FindReceiver(Type type, string name, object value)
        {
            MethodInfo fitting = null;
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name)
                        continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && value != null && parameters[0].ParameterType == value.GetType())
                        return method;
                    if (fitting == null && (parameters.Length == 0 || parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))))
                        fitting = method;
                }
                if (fitting != null)
                    return fitting;
            }
            return null;
        }

        internal static void Invoke(Component target, MethodInfo method, object[] arguments)
        {
            // With DoNotWrapExceptions, an exception from a script escapes Step unwrapped and cuts
            // the frame short; Unity logs it and goes on with the other scripts.
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = Find(behaviour.GetType(), message, arguments.Length);
            if (method != null)
                Invoke(behaviour, method, arguments);
        }
    }

    public static class Time
    {
        internal static float levelStart;

        /// <summary>
        /// Always FrameTime (0.02) in this stub, while in Unity it is the scaled real time that the
        /// last frame took.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>
        /// Always false here, while Unity gives true when the game runs in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity adds no bracketed level prefix; here each line goes to standard output and to
        /// Engine.Printed.
        /// </summary>
        public static void Log(object message) { Engine.Print("[Log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[Warning] " + message); }
        public static void LogError(object message) { Engine.Print("[Error] " + message); }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// SetKey, SetAxis and ReleaseAll are stand-in only: the host and the tests hold keys with them. A key held
    /// this frame and not the last is "down".
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> last = new HashSet<KeyCode>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void ReleaseAll()
        {
            held.Clear();
            axes.Clear();
        }

        internal static void NextFrame()
        {
            last = now;
            now = new HashSet<KeyCode>(held);
        }

        public static bool anyKey { get { return now.Count > 0; } }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && last.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, while Unity throws for an axis missing from
            // its input settings; a set value also comes back at once, without Unity's sensitivity
            // and gravity smoothing.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    /// <summary>
    /// Unity's numbers: JoystickButton0 is 330, Joystick1Button0 350, each joystick 20 further.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Space = 32,
        L = 108,
        O = 111,
        P = 112,
        JoystickButton0 = 330,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button7 = 357,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button7 = 377,
        Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button7 = 397,
        Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button7 = 417,
    }
}
