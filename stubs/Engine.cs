// Stand-in for the Unity engine, which is not rebuilt here: scene objects, components and the
// frame loop that runs the game's scripts. Only the members that src/ calls, plus what the start
// needs to drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Puts a copy of the object, its children and each component with its field values into
        /// the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return original.Clone(original.name + "(Clone)");
        }

        /// <summary>
        /// The object leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        // Set by the start on a prefab's root: the prefab and its children stay out of the scene.
        public bool isPrefab;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
        internal bool gone => destroyed || (transform.parent != null && transform.parent.gameObject.gone);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        /// <summary>
        /// A RectTransform takes the place of the Transform, as in the engine.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform && components.Count > 0)
                components[0] = component;
            else
                components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                Engine.Call(script, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(o => o.tag == tag).ToArray();
        }

        internal GameObject Clone(string cloneName)
        {
            GameObject copy = new GameObject(cloneName) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
                child.gameObject.Clone(child.gameObject.name).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script)
                script.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        internal static bool tap;
        internal static bool space;

        // A tap is pressed and held for the one frame that the start feeds it to.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && tap;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && tap;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Space && space;
        }
    }

    /// <summary>
    /// The frame loop that the start calls, in the engine's order.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// A new run of the program: an empty scene and the device's services as at start.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            touching.Clear();
            Time.timeScale = 1.0f;
            AudioListener.pause = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Social.Active = null;
            Advertisement.Reset();
            AppLovin.Reset();
        }

        /// <summary>
        /// The scene's objects, prefabs left out.
        /// </summary>
        public static List<GameObject> Scene()
        {
            return objects.Where(o => !o.root.isPrefab).ToList();
        }

        internal static IEnumerable<GameObject> Active()
        {
            return Scene().Where(o => o.activeInHierarchy);
        }

        public static void Step(bool tap = false, bool space = false)
        {
            Input.tap = tap;
            Input.space = space;
            Time.deltaTime = step * Time.timeScale;

            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            if (Time.timeScale > 0)
                Run("FixedUpdate");
            Triggers();
            Run("Update");

            Input.tap = false;
            Input.space = false;
            EndFrame();
        }

        /// <summary>
        /// The end of a frame: destroyed objects leave the scene. On the device a click or an ad's
        /// close is handled inside a frame, so the start calls it after one.
        /// </summary>
        public static void EndFrame()
        {
            objects.RemoveAll(o => o.gone);
        }

        public static void Quit()
        {
            Run("OnApplicationQuit");
        }

        static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                if (script.gameObject.activeInHierarchy)
                    Call(script, message);
        }

        /// <summary>
        /// OnTriggerEnter2D for each pair of boxes that begin to overlap; rotation is ignored.
        /// </summary>
        static void Triggers()
        {
            List<BoxCollider2D> boxes = Active().SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(b => b.enabled).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));

            HashSet<(BoxCollider2D, BoxCollider2D)> before = touching;
            touching = now;
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Where(pair => !before.Contains(pair)))
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position;
            Vector3 pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        internal static void Call(MonoBehaviour script, string methodName, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }
}
