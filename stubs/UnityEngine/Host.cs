// Stand-in for the Unity engine, written from this game's calls: the frame loop, coroutines, time, input and
// saved preferences. Host is not Unity's: it is the host's side (the example and the tests) that steps frames
// and feeds the touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time;
        internal static int frame;

        // The builder that SceneManager.LoadScene runs for a scene name
        public static void AddScene(string name, Action build) => scenes[name] = build;

        // The components of type T on active objects, parents before children
        public static List<T> Active<T>()
        {
            var found = new List<T>();
            foreach (GameObject root in roots.ToArray()) Collect(root, found);
            return found;
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public static void TouchDown(Vector2 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.held = Input.down = true;
        }

        public static void TouchMove(Vector2 screenPosition) => Input.mousePosition = screenPosition;

        public static void TouchUp()
        {
            Input.held = false;
            Input.up = true;
        }

        // One frame: bodies move, scripts start and update, coroutines resume, renderers that left the view are told
        public static void Step(float seconds)
        {
            frame++;
            time += seconds;
            Time.deltaTime = seconds;
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * seconds);
            foreach (MonoBehaviour script in Active<MonoBehaviour>())
            {
                if (!script.live) continue;
                if (!script.started)
                {
                    script.started = true;
                    Life.Call(script, "Start");
                }
                if (script.live) Life.Call(script, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.stopped && c.frame < frame && time + 1e-6 >= c.resumeAt) c.Resume();
            coroutines.RemoveAll(c => c.stopped);
            Camera camera = Camera.main;
            foreach (Renderer renderer in Active<Renderer>())
            {
                Vector3 view = camera.WorldToViewportPoint(renderer.transform.position);
                bool wasVisible = renderer.isVisible;
                renderer.isVisible = view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1;
                if (wasVisible && !renderer.isVisible)
                    foreach (MonoBehaviour script in renderer.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Life.Call(script, "OnBecameInvisible");
            }
            Input.down = Input.up = false;
        }

        // Runs to the first yield at once; an inactive object starts none, as in Unity
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner.gameObject == go) c.stopped = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal int frame;
        internal double resumeAt;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                stopped = true;
                return;
            }
            frame = Host.frame;
            resumeAt = routine.Current is WaitForSeconds wait ? Host.time + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    // Mouse button 0 and the mouse position, fed by the host as Unity feeds them from a touch
    public static class Input
    {
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    // Kept in memory for as long as the program runs
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }
}
