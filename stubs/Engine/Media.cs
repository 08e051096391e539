// Stand-in for the Unity engine's UI, media, input, storage, web and scene services, written from the game's
// callers: each component remembers what was set so the host can read it; WWW and UnityWebRequest do a real
// HTTP POST of the form; LoadSceneAsync runs the scene builder the host registered, at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using LitJson;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        // Unity draws the ray in the editor's scene view only.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string identifier { get { return "local.fishing." + Environment.MachineName; } }

        public static void Quit() { Engine.HasQuit = true; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public enum KeyCode { A, B, G, H, T, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.Held(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.keys.Up(key); }
        public static bool GetMouseButton(int button) { return Engine.mouse.Held(button); }
        public static bool GetMouseButtonUp(int button) { return Engine.mouse.Up(button); }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json beside the program, read at first use and written on each set and on DeleteAll;
    /// a key read with another type than it was stored with gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, object> stored;

        static Dictionary<string, object> prefs
        {
            get
            {
                if (stored != null) return stored;
                stored = new Dictionary<string, object>();
                if (!File.Exists(file)) return stored;
                JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
                foreach (string key in data.Keys) stored[key] = data[key].IsInt ? (int)data[key] : (object)(string)data[key];
                return stored;
            }
        }

        static void Save() { File.WriteAllText(file, JsonMapper.ToJson(prefs)); }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
        public static void SetString(string key, string value) { prefs[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }

    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    /// <summary>
    /// Loads the PNGs under Resources beside the program, with their size from the PNG header; null where missing.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            byte[] png = File.ReadAllBytes(file);
            return new Texture2D { name = Path.GetFileName(path), width = BigEndian(png, 16), height = BigEndian(png, 20) };
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        public static void UnloadUnusedAssets() { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;

        public void SetAlpha(float alpha) { this.alpha = alpha; }
        public float GetAlpha() { return alpha; }
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// Posts the form at once; error is set on a failed connection or a non-2xx answer.
    /// </summary>
    public class WWW : IDisposable
    {
        public string error;
        public string text;

        public WWW(string url, WWWForm form)
        {
            Web.Post(url, form, out error, out text, out _);
        }

        /// <summary>
        /// The post is over and its answer read when the constructor returns, so nothing is left to release.
        /// </summary>
        public void Dispose() { }
    }

    internal static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Returns false on a failed connection.
        /// </summary>
        internal static bool Post(string url, WWWForm form, out string error, out string body, out bool httpError)
        {
            try
            {
                HttpResponseMessage r = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                body = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                httpError = !r.IsSuccessStatusCode;
                error = httpError ? "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase : null;
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                body = "";
                httpError = false;
                return false;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Transform rectTransform { get { return transform; } }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the end of this frame; the operation is done from then on.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            return Engine.pendingLoad = new AsyncOperation();
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        string url;
        WWWForm form;

        public bool isNetworkError;
        public bool isHttpError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm postData) { return new UnityWebRequest { url = uri, form = postData }; }

        /// <summary>
        /// Sends at once; the operation is done when the coroutine resumes.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isNetworkError = !Web.Post(url, form, out error, out downloadHandler.text, out isHttpError);
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
