// Stands in for UnityEngine.Application: scene loading through Player, the platform setting, the data folder,
// and OpenURL / ExternalCall recorded (and logged) instead of reaching a browser or a web page.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string persistentDataPath => Player.DataPath;
        // The installed player: its folder, holding the StreamingAssets the game ships with.
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static bool isEditor => false;
        public static bool isWebPlayer => false;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        // What the game asked of the host page and the browser, in order.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<string> ExternalCalls = new List<string>();

        internal static void Reset()
        {
            OpenedURLs.Clear();
            ExternalCalls.Clear();
        }

        public static void LoadLevel(string name) => Player.RequestScene(name, null);

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            Player.RequestScene(levelName, op);
            return op;
        }

        public static float GetStreamProgressForLevel(string levelName) => 1f;

        public static bool CanStreamedLevelBeLoaded(string levelName) => true;

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            var call = functionName + "(" + string.Join(", ", args ?? new object[0]) + ")";
            ExternalCalls.Add(call);
            Debug.Log("ExternalCall: " + call);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
