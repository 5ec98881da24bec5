// Stands in for UnityEngine.SystemInfo: the device the player runs on is this machine; its unique id is a
// setting (env GAME_DEVICE_ID, else made from the machine name).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } =
            Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "device-" + Environment.MachineName.ToLowerInvariant();

        public static string deviceName => Environment.MachineName;

        public static string deviceModel => RuntimeInformation.OSArchitecture + " headless player";

        public static string operatingSystem => RuntimeInformation.OSDescription;
    }
}
