// Stand-in of the Unity engine, the host of JsonAnalysis (Unity is not rebuilt): only the members that
// the project and the start call. Its player loop (Player.Play) does what Unity's does for these scripts:
// each component's Start once, coroutines run to their first yield at once and resume in later frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        internal static readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal bool started;

        public MonoBehaviour() { components.Add(this); }

        public static void print(object message) { Debug.Log(message); }

        // Runs to the first yield now; the player loop resumes it in later frames.
        public void StartCoroutine(IEnumerator routine)
        {
            if (Step(routine)) coroutines.Add(routine);
        }

        // An exception ends only the coroutine it is thrown in, and is logged.
        internal static bool Step(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); return false; }
        }
    }

    public static class Player
    {
        // Plays frames until every component has started and every coroutine is done.
        public static void Play()
        {
            while (true)
            {
                foreach (MonoBehaviour c in MonoBehaviour.components.ToArray())
                {
                    if (c.started) continue;
                    c.started = true;
                    MethodInfo start = c.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (start != null)
                    {
                        try { start.Invoke(c, null); }
                        catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
                    }
                }
                if (MonoBehaviour.coroutines.Count == 0) return;
                foreach (IEnumerator routine in MonoBehaviour.coroutines.ToArray())
                {
                    WWW www = routine.Current as WWW;
                    if (www != null && !www.isDone) continue;
                    if (!MonoBehaviour.Step(routine)) MonoBehaviour.coroutines.Remove(routine);
                }
                Thread.Sleep(1);
            }
        }
    }

    public class GameObject
    {
        public Transform transform;
        public GameObject(string name) { transform = new Transform { name = name }; }
    }

    public class Transform
    {
        public string name;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // A POST of the form, url-encoded; error is null on success.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string[]> request;

        public WWW(string url, WWWForm form) { request = Post(url, form); }

        static async Task<string[]> Post(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                string body = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode
                    ? new[] { body, null }
                    : new[] { body, (int)response.StatusCode + " " + response.ReasonPhrase };
            }
            catch (Exception e) { return new[] { string.Empty, e.Message }; }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.Result[0]; } }
        public string error { get { return request.Result[1]; } }
    }

    public static class Application
    {
        // The folder that a run chooses; Unity's is the app's own data folder on the device.
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "JsonAnalysis");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
    }

    // Kept as a JSON object of strings in PlayerPrefs.json under persistentDataPath.
    public static class PlayerPrefs
    {
        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        public static string GetString(string key)
        {
            if (!File.Exists(file)) return string.Empty;
            Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
            string value;
            return prefs.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void DeleteAll() { if (File.Exists(file)) File.Delete(file); }
    }

    public class AssetBundle
    {
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text = string.Empty;
    }
}
