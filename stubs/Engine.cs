// Stand-in for the Unity engine: game objects, components, messages, coroutines, time and the
// screen, with just the members that the project's scripts and the other stand-ins call.
// Engine is the host's frame loop, which Unity runs itself and does not show to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's frame loop: each frame advances game time by FixedStep, does what was left for
    /// the next frame (Start, screen size, native messages), lets the stand-ins act, then resumes
    /// the coroutines.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 1f / 64f;

        internal static int frameCount;
        internal static List<GameObject> objects;
        internal static List<Coroutine> coroutines;
        internal static List<Action> nextFrame;
        internal static event Action EachFrame;
        internal static ScreenOrientation orientation;
        internal static int screenWidth;
        internal static int screenHeight;

        static Engine()
        {
            Reset();
        }

        /// <summary>
        /// An empty scene at time 0 on a 1080 x 1920 portrait screen.
        /// </summary>
        public static void Reset()
        {
            frameCount = 0;
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            nextFrame = new List<Action>();
            EachFrame = null;
            orientation = ScreenOrientation.Portrait;
            screenWidth = 1080;
            screenHeight = 1920;
        }

        public static void Frame()
        {
            frameCount++;
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            List<Coroutine> running = new List<Coroutine>(coroutines);
            foreach (Action action in due)
            {
                action();
            }
            if (EachFrame != null) EachFrame();
            foreach (Coroutine coroutine in running)
            {
                coroutine.Step();
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        /// <summary>
        /// Runs frames for that much game time.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / FixedStep); frame > 0; frame--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Calls a script as Unity does: an exception is logged and ends only that call.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception error = (e as TargetInvocationException)?.InnerException ?? e;
                Console.WriteLine(error.GetType().Name + ": " + error.Message);
            }
        }

        internal static void Later(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void Call(Component target, string method, object value)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                Guard(() => info.Invoke(target, info.GetParameters().Length == 0 ? null : new object[] { value }));
            }
        }
    }

    public class Object
    {
        private string name_;

        public virtual string name
        {
            get { return this.name_; }
            set { this.name_ = value; }
        }

        /// <summary>
        /// Takes the game object out of the scene, ends its coroutines and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            Engine.objects.Remove(gameObject);
            foreach (Coroutine coroutine in Engine.coroutines)
            {
                if (coroutine.owner.gameObject == gameObject) coroutine.done = true;
            }
            foreach (Component component in gameObject.components)
            {
                if (component.awake) Engine.Call(component, "OnDestroy", null);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.components.Add(this.transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return this.active; }
        }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.active = value;
            foreach (Component component in this.components.ToArray())
            {
                this.Wake(component);
            }
        }

        /// <summary>
        /// Awake at once on an active object, else when it is activated; Start before the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            this.Wake(component);
            return component;
        }

        private void Wake(Component component)
        {
            if (component.awake || !this.activeInHierarchy) return;
            component.awake = true;
            Engine.Call(component, "Awake", null);
            Engine.Later(() => Engine.Call(component, "Start", null));
        }

        /// <summary>
        /// Calls the method of that name, of any access, on each component, with the value if it
        /// takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in this.components.ToArray())
            {
                Engine.Call(component, methodName, value);
            }
        }

        /// <summary>
        /// The first active object whose path from the root ends with the given name or path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject obj in Engine.objects)
            {
                if (obj.activeInHierarchy && ("/" + obj.Path()).EndsWith("/" + name)) return obj;
            }
            return null;
        }

        private string Path()
        {
            return this.transform.parent == null ? this.name : this.transform.parent.gameObject.Path() + "/" + this.name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake;

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }
    }

    public class Transform : Component
    {
        internal Transform parent;

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the first step at once, the rest from the frames that follow.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Goes on to the next yield unless it waits for a later time; null waits one frame.
        /// </summary>
        internal void Step()
        {
            if (this.done || Time.realtimeSinceStartup < this.resumeTime) return;
            this.done = true;
            Engine.Guard(() => this.done = !this.routine.MoveNext());
            if (this.done) return;
            WaitForSeconds wait = this.routine.Current as WaitForSeconds;
            this.resumeTime = wait == null ? 0 : Time.realtimeSinceStartup + wait.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Game time: the frames run so far times the fixed step.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return Engine.frameCount * Engine.FixedStep; }
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeRight = 4,
    }

    public static class Screen
    {
        public static int width
        {
            get { return Engine.screenWidth; }
        }

        public static int height
        {
            get { return Engine.screenHeight; }
        }

        /// <summary>
        /// A turn between portrait and landscape swaps width and height from the next frame.
        /// </summary>
        public static ScreenOrientation orientation
        {
            get { return Engine.orientation; }
            set
            {
                if (value == Engine.orientation) return;
                Engine.orientation = value;
                Engine.Later(() =>
                {
                    int shortSide = Math.Min(Engine.screenWidth, Engine.screenHeight);
                    int longSide = Math.Max(Engine.screenWidth, Engine.screenHeight);
                    bool landscape = Engine.orientation == ScreenOrientation.LandscapeRight;
                    Engine.screenWidth = landscape ? longSide : shortSide;
                    Engine.screenHeight = landscape ? shortSide : longSide;
                });
            }
        }
    }

    public struct Rect
    {
        public float xMin;
        public float yMin;
        public float xMax;
        public float yMax;
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public class Texture : Object
    {
    }

    public class Canvas : MonoBehaviour
    {
        public float scaleFactor = 1;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}

// An empty namespace leaves nothing in the assembly for `using UnityEngine.Purchasing;` to
// find, so it holds one internal type of no use.
namespace UnityEngine.Purchasing
{
    internal class Empty
    {
    }
}
