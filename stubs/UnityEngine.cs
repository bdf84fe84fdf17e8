// A plain stand-in for the Unity engine, the host that runs the game: only the members that the game calls,
// and a frame loop (Host.RunFrame) that plays the engine's part for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object target)
        {
            // Only GameObjects can be destroyed here, and at once, without their children; Unity
            // also destroys components, takes the children with the object, and does it at the end
            // of the frame.
            GameObject gameObject = (GameObject)target;
            GameObject.Live.Remove(gameObject);
            gameObject.transform.parent = null;
        }

        public static GameObject Instantiate(GameObject original)
        {
            // The copy gets new components of the same types with default field values, no
            // children and the original's name; Unity copies field values and children and adds
            // "(Clone)" to the name.
            GameObject copy = new GameObject(original.name);
            foreach (Component component in original.components.Where(component => !(component is Transform)))
            {
                copy.AddComponent(component.GetType());
            }
            return copy;
        }

        // The newest object first, so that a scene built later is found before an earlier one.
        public static T FindObjectOfType<T>() where T : Component
        {
            return GameObject.Live.Where(o => o.active).Select(o => o.GetComponent<T>()).LastOrDefault(found => found != null);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Live.Add(this);
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            // A method that no component has is skipped silently here, while Unity by default
            // reports an error for a message with no receiver.
            foreach (Component component in components.ToList())
            {
                Host.Call(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(routine);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    // A prefab is a file Resources/<path>.prefab beside the assembly that names its component types, one a line;
    // a sound is a blank Resources/<path>.wav.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            if (file.EndsWith(".wav"))
            {
                return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            }
            GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file));
            GameObject.Live.Remove(prefab);
            foreach (string type in File.ReadAllLines(file).Where(line => line != ""))
            {
                prefab.AddComponent(Type.GetType(type));
            }
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    // Kept in memory for this run only.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.ContainsKey(key) ? values[key] : "";
        }

        public static void Save()
        {
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Every frame moves time on by this fixed 0.1 seconds; in Unity, deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime = 0.1f;
    }

    // The engine's frame loop, driven by the example and the tests: each frame calls Start once, then Update,
    // on the live MonoBehaviours, moves Time on and resumes the coroutines whose wait is over.
    public static class Host
    {
        private static List<KeyValuePair<IEnumerator, float>> coroutines = new List<KeyValuePair<IEnumerator, float>>();

        // Answers whether a coroutine is still running.
        public static bool RunFrame()
        {
            foreach (MonoBehaviour behaviour in GameObject.Live.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            Time.time += Time.deltaTime;
            foreach (KeyValuePair<IEnumerator, float> coroutine in coroutines.Where(c => c.Value <= Time.time).ToList())
            {
                coroutines.Remove(coroutine);
                Resume(coroutine.Key);
            }
            return coroutines.Count > 0;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                coroutines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait != null ? wait.seconds : 0)));
            }
        }

        internal static void Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(target, null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string LoadedScene;

        public static void LoadScene(string sceneName)
        {
            // Loading only records and prints the name here and keeps every live object, while
            // Unity replaces the current scene's objects.
            LoadedScene = sceneName;
            Console.WriteLine("scene: " + sceneName);
        }
    }
}
