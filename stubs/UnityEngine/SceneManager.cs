// Stand-in for the Unity engine: the host's side, which is not Unity API. The host registers scene builders
// and prefab builders here, and runs the player loop at a fixed step.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public const float Step = 1f / 30f;
        internal static List<GameObject> objects = new List<GameObject>();
        private static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        private static List<Coroutine> routines = new List<Coroutine>();
        private static int frame;

        public static void Register(string scene, System.Action build) { scenes[scene] = build; }

        // A prefab is never in the scene: each Instantiate calls its builder again.
        public static GameObject Prefab(string name, System.Func<GameObject> build)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            prefab.builder = build;
            return prefab;
        }

        internal static GameObject Build(GameObject prefab)
        {
            GameObject go = prefab.builder();
            go.SetActive(true);
            return go;
        }

        internal static void Load(string scene, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep)
                        go.Kill();
                Application.loadedLevelName = scene;
                Time.levelStart = Time.time;
            }
            scenes[scene]();
        }

        // Ends every object and routine (the program stops) and reads PlayerPrefs again from its file.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                go.Kill();
            routines.Clear();
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time += Step;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour m in live)
                if (Runs(m) && !m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
            foreach (MonoBehaviour m in live)
                if (Runs(m))
                    m.Send("Update");
            Resume(false);
            foreach (MonoBehaviour m in live)
                if (Runs(m))
                    m.Send("LateUpdate");
            Resume(true);
            PlayerPrefs.Flush();
        }

        public static void SendApplicationPause(bool pause)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (Runs(m))
                    m.Send("OnApplicationPause", pause);
        }

        private static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            live.Add((MonoBehaviour)c);
            return live;
        }

        // A routine runs at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (!c.done)
                routines.Add(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null)
                c.until = Time.time + w.seconds;
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.destroyed)
                {
                    c.done = true;
                    continue;
                }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                Coroutine other = c.wait as Coroutine;
                AsyncOperation load = c.wait as AsyncOperation;
                bool ready = c.wait is WaitForSeconds ? Time.time >= c.until - 0.0001f
                    : other != null ? other.done
                    : load != null ? load.isDone
                    : endOfFrame || frame > c.frame;
                if (ready)
                    Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }
    }
}
