// Stand-in for the Unity engine (see README.md): objects, scripts, coroutines, physics and the frame
// loop, with only the members that the game and its host call. Host is the stand-in's own entry for
// the host program; the engine has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public Transform transform;
        readonly List<Component> components = new List<Component>();
        bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Scripts whose object is no longer active lose their coroutines.
            if (!value) Host.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        /// <summary>Adding a RectTransform replaces the object's Transform, as in the engine.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t && transform != null)
            {
                t.parent = transform.parent;
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour script) script.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield, then once a frame from the next frame on.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return;
            }
            Host.Routine r = new Host.Routine { owner = this, body = routine };
            if (Host.Resume(r)) Host.routines.Add(r);
        }

        public static void print(object message) => Debug.Log(message);

        internal void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    /// <summary>Positions add up along the parents; rotation and scale are the object's own.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>The object's y axis, turned by eulerAngles about z, then x, then y.</summary>
        public Vector3 up
        {
            get
            {
                double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180, z = eulerAngles.z * Math.PI / 180;
                return new Vector3(
                    (float)(-Math.Sin(z) * Math.Cos(y) + Math.Cos(z) * Math.Sin(x) * Math.Sin(y)),
                    (float)(Math.Cos(z) * Math.Cos(x)),
                    (float)(Math.Sin(z) * Math.Sin(y) + Math.Cos(z) * Math.Sin(x) * Math.Cos(y)));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>A body of mass 1 that falls under gravity unless it is kinematic.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        Vector3 velocity;

        /// <summary>Changes the velocity as one physics step of 0.02 s under this force would.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * 0.02f;
        }

        internal void Step(float seconds)
        {
            if (isKinematic) return;
            velocity += new Vector3(0, -9.81f, 0) * seconds;
            transform.position += velocity * seconds;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Sprite
    {
        public string name;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
    }

    public static class Time
    {
        internal static float frameStep;
        public static float timeScale = 1;
        public static float deltaTime => frameStep * timeScale;
    }

    public static class Application
    {
        /// <summary>Set by the host program.</summary>
        public static string persistentDataPath;
    }

    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the scene of a build index; set by the host program.</summary>
        public static Action<int> BuildScene;
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Queue<int> scenesToLoad = new Queue<int>();

        /// <summary>Drops the loaded scene's objects and has the host build the scene of that index.</summary>
        public static void LoadScene(int index)
        {
            objects.Clear();
            routines.Clear();
            BuildScene(index);
        }

        /// <summary>Runs one frame of the given length: the scene loads asked for, Start, Update, physics, coroutines, LateUpdate.</summary>
        public static void Frame(float seconds)
        {
            while (scenesToLoad.Count > 0) LoadScene(scenesToLoad.Dequeue());
            Time.frameStep = seconds;
            Routine[] due = routines.ToArray();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
                scripts.AddRange(o.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.enabled || !script.gameObject.activeInHierarchy) continue;
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
                script.Call("Update");
            }
            foreach (GameObject o in objects.ToArray())
                if (o.activeInHierarchy) o.GetComponent<Rigidbody>()?.Step(Time.deltaTime);
            foreach (Routine r in due)
            {
                if (!routines.Contains(r)) continue;
                r.wait -= Time.deltaTime;
                if (r.wait <= 0 && !Resume(r)) routines.Remove(r);
            }
            foreach (MonoBehaviour script in scripts)
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) script.Call("LateUpdate");
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        internal static bool Resume(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in the engine, the scene is loaded at the start of the next frame, once for each call.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.scenesToLoad.Enqueue(sceneBuildIndex);
    }
}
