// Stand-in for the Unity engine's PlayerPrefs, JsonUtility, UnityEvents and SceneManager. Not Unity's code.
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Keeps its keys in PlayerPrefs.json in the working folder, so they last between runs.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly Dictionary<string, string> keys = File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => keys.GetValueOrDefault(key, defaultValue);

        public static void SetString(string key, string value)
        {
            keys[key] = value;
            File.WriteAllText(FileName, JsonSerializer.Serialize(keys));
        }
    }

    /// <summary>Public fields to and from JSON.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<Action<T0, T1, T2>> calls = new List<Action<T0, T1, T2>>();

        public void AddListener(Action<T0, T1, T2> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => calls.ToList().ForEach(call => call(arg0, arg1, arg2));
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
        /// <summary>The scene is destroyed and built again at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.reload = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
