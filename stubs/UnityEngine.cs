// Stand-in of the Unity engine: only what this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public class SerializeField : Attribute { }

    public class AndroidJavaObject { }

    public class Object
    {
        public static Object FindObjectOfType(Type type)
        {
            return GameObject.scene.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static void Destroy(GameObject target)
        {
            // Removes the object at once in this stub; Unity defers destruction until after the
            // current frame's update.
            GameObject.scene.Remove(target);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new();
        internal List<Component> components = new();
        internal bool kept;
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return scene.Find(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Runs the whole coroutine, nested ones included, before returning in this stub,
            // unlike Unity, which resumes it frame by frame.
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    StartCoroutine(inner);
                }
            }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable, blocksRaycasts;
    }

    public class Animator : Behaviour { }

    public class AsyncOperation
    {
        public bool isDone = true;
    }

    public class WWW
    {
        public string text, error;

        public WWW(string url)
        {
            try
            {
                text = new WebClient().DownloadString(url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static event Action quitting;

        public static void Quit()
        {
            // Only raises quitting in this stub; the Unity player would also close.
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new();

        public static void LoadScene(string sceneName)
        {
            // Loads at once and calls Awake on every new component, then Start, in this stub;
            // Unity's LoadScene completes in the next frame.
            GameObject.scene.RemoveAll(o => !o.kept);
            int first = GameObject.scene.Count;
            builders[sceneName]();
            List<GameObject> added = GameObject.scene.Skip(first).ToList();
            foreach (string message in new[] { "Awake", "Start" })
            {
                foreach (Component component in added.SelectMany(o => o.components).ToList())
                {
                    component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
                }
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
