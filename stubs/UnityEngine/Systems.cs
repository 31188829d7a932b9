// Stand-in for the Unity engine (UnityEngine): time, log, input, camera, physics, preferences and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.time;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        /// <summary>
        /// Only button 0 is simulated. Unity reads buttons 1 and 2 from the mouse; here they always
        /// give false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Host.held;
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.held && Host.pressFrame == Time.frameCount;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key) && !Host.keysBefore.Contains(key);
        public static int touchCount => Host.touches.Count;
        public static Touch[] touches => Host.touches.ToArray();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 screen, where Unity reports the real display or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Assumes an orthographic, unrotated camera, which Unity does not require. With
        /// orthographicSize 5 one pixel is 10 / 720 world units, and pixel (640, 360) maps to the
        /// camera's own x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 p)
        {
            var s = transform.lossyScale;
            var c = transform.position + Vector3.Scale(center, s);
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(new Ray(origin, direction), out hit, float.PositiveInfinity);
        /// <summary>
        /// Only tests whether the ray's origin lies inside each enabled box in x and y, keeping the
        /// nearest box ahead in z. The direction is ignored and only BoxColliders count, unlike
        /// Unity's cast along the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            foreach (var box in Host.Live().SelectMany(g => g.components).OfType<BoxCollider>())
            {
                float d = box.transform.position.z - ray.origin.z;
                if (box.enabled && d >= 0 && d <= maxDistance && box.Contains(ray.origin) && (hit.collider == null || d <= hit.distance))
                    hit = new RaycastHit { collider = box, distance = d, point = new Vector3(ray.origin.x, ray.origin.y, box.transform.position.z) };
            }
            return hit.collider != null;
        }
    }

    // Kept in a plain file named by the host, so unlocks and consent outlive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (Host.PrefsPath != null && File.Exists(Host.PrefsPath))
                    foreach (var line in File.ReadAllLines(Host.PrefsPath).Select(l => l.Split('=')).Where(l => l.Length == 2))
                        values[line[0]] = int.Parse(line[1]);
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }
        static void Save()
        {
            if (Host.PrefsPath != null) File.WriteAllLines(Host.PrefsPath, Values.Select(p => p.Key + "=" + p.Value));
        }
        internal static void Reload() => values = null;
    }

    public static class Application
    {
        public static string identifier { get; set; } = "com.example.slime";
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
        public static void Quit()
        {
            Host.QuitRequested = true;
            Console.WriteLine("quit");
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Empty here, whereas Unity vibrates a handheld device.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Resources.TryGetValue(path, out var o) ? o : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName, buildIndex = Array.IndexOf(Host.BuildList, Host.sceneName) };

        public static void LoadScene(string sceneName)
        {
            if (Array.IndexOf(Host.BuildList, sceneName) < 0)
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Host.pendingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.BuildList.Length)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings");
            else Host.pendingScene = Host.BuildList[sceneBuildIndex];
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
