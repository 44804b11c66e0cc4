// Stand-in for the rest of UnityEngine that the game's scripts use: components, settings,
// resources, logging, the platform and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public static class Debug
    {
        /// <summary>
        /// Fixed at false in this stub, whereas Unity reports true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, while Unity returns the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.example.driftgame";
        public static string dataPath => AppContext.BaseDirectory;

        /// <summary>Set by the UNITY_PERSISTENT_DATA_PATH environment variable.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "driftgame")).FullName;

        /// <summary>
        /// Only logs the address here, whereas Unity hands it to the device's browser or URL
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class LayerMask
    {
        static string[] layers;

        // Layer names are read from the project's Tags and Layers settings.
        public static int NameToLayer(string layerName)
        {
            layers = layers ?? File.ReadAllLines(Path.Combine(Application.dataPath, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
            return Array.IndexOf(layers, layerName);
        }
    }

    public class Material : Object { }
    public class AudioClip : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
        /// <summary>
        /// Does nothing in this stub, while Unity frees assets that are no longer referenced and
        /// returns an operation to wait on.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Animator : Behaviour
    {
        public string stateName;
        public void Play(string state) => stateName = state;
    }

    public class AudioSource : Behaviour
    {
        public bool mute, isPlaying;
        public void Play() => isPlaying = true;
        /// <summary>
        /// The clip is ignored, so nothing plays and isPlaying is left unchanged, unlike Unity,
        /// which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;
        public void AddForce(Vector3 f) => force = force + f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Overlaps(Collider other) => false;
    }

    // An axis-aligned box around the object's position; rotation and scale are not applied.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider b)) return false;
            Vector3 d = transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < size.x + b.size.x && Math.Abs(d.y) * 2 < size.y + b.size.y && Math.Abs(d.z) * 2 < size.z + b.size.z;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
    }

    /// <summary>
    /// Posts for real over HTTP. Addresses are first mapped by WWWRedirect.txt beside the program,
    /// so that the game's servers are reached on this machine.
    /// </summary>
    public class WWW : IDisposable
    {
        internal static int pending;
        static HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly Task<string> request;

        public WWW(string url, WWWForm form)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(Application.dataPath, "WWWRedirect.txt")))
            {
                string[] pair = line.Split('=');
                if (!line.StartsWith("#") && pair.Length == 2 && url.StartsWith(pair[0].Trim())) url = pair[1].Trim() + url.Substring(pair[0].Trim().Length);
            }
            Interlocked.Increment(ref pending);
            request = Task.Run(async () =>
            {
                // A failed request leaves the text empty. This class has no error member, unlike
                // Unity's WWW, which reports failures there.
                try { return await (await client.PostAsync(url, new FormUrlEncodedContent(form.fields))).Content.ReadAsStringAsync(); }
                catch (Exception) { return ""; }
                finally { Interlocked.Decrement(ref pending); }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result : "";
        public void Dispose() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // As in Unity, the scene is loaded at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
    public class Button : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
        public RectTransform content;
    }
}
