// A plain stand-in for the Unity engine, not the engine itself: the frame loop, time, input, scene
// loading and logging. Engine is the host's side: it registers scenes, marks prefabs, feeds
// input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resume;
        }

        internal static List<Routine> routines = new List<Routine>();
        // Scaled game time, which WaitForSeconds counts in.
        static float clock;

        public static void AddScene(int buildIndex, string name, Action build) => SceneManager.scenes[buildIndex] = (name, build);

        // Takes the object and its children out of the scene: a prefab is neither updated nor found.
        public static GameObject Prefab(GameObject root)
        {
            SceneManager.objects.Remove(root);
            foreach (Transform child in root.transform.children)
                Prefab(child.gameObject);
            return root;
        }

        // A left click at a screen point, or a key press, for the next frame only.
        public static void Click(float x, float y)
        {
            Input.click = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }
        // A left click on a button, where the pointer is: the press lands on the UI.
        public static void Click(UI.Button button)
        {
            Input.click = Input.overUI = true;
            button.onClick.Invoke();
        }
        public static void Press(KeyCode key) => Input.key = key;

        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / Time.step); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            SceneManager.Activate();
            foreach (MonoBehaviour b in SceneManager.Live<MonoBehaviour>())
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start", new object[0]);
                }
            foreach (MonoBehaviour b in SceneManager.Live<MonoBehaviour>().ToList())
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    b.Call("FixedUpdate", new object[0]);
                    b.Call("Update", new object[0]);
                }
            clock += Time.deltaTime;
            foreach (Routine r in routines.ToList())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (clock >= r.resume)
                    Step(r);
            foreach (Animator a in SceneManager.Live<Animator>().ToList())
                a.Tick();
            foreach (NavMeshAgent n in SceneManager.Live<NavMeshAgent>().ToList())
                n.Tick();
            Object.Flush();
            Input.click = Input.overUI = false;
            Input.key = KeyCode.None;
        }

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext())
                routines.Remove(r);
            else
                r.resume = clock + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        internal const float step = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime => step * timeScale;
    }

    public enum KeyCode { None, A, L, P }

    public static class Input
    {
        internal static bool click, overUI;
        internal static KeyCode key;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
        public static bool GetKeyDown(KeyCode k) => k == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Set PERSISTENT_DATA_PATH to keep the game's files in a folder of one's own.
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
    }
}

namespace UnityEngine.EventSystems
{
    // The UI's input; its one instance is always there.
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        // True when this frame's left click landed on a button.
        public bool IsPointerOverGameObject() => Input.overUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string name, Action build)>();
        static int pending = -1;
        static AsyncOperation loading;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return loading = new AsyncOperation { scene = scenes.First(s => s.Value.name == sceneName).Key };
        }

        // At the start of a frame: destroys the old scene, builds the new one, then wakes its
        // objects in creation order.
        internal static void Activate()
        {
            if (pending < 0 && loading != null && loading.allowSceneActivation)
                pending = loading.scene;
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            loading = null;
            foreach (GameObject g in objects.ToList())
                Object.Destroy(g);
            Object.Flush();
            Engine.routines.Clear();
            scenes[index].build();
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                b.Call("Awake", new object[0]);
        }

        // The components of the scene's active objects, taking in objects added meanwhile.
        internal static IEnumerable<T> Live<T>()
        {
            for (int i = 0; i < objects.Count; i++)
                if (objects[i].activeInHierarchy)
                    foreach (T c in objects[i].components.OfType<T>().ToList())
                        yield return c;
        }
    }
}
