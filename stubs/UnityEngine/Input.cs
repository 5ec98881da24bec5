// Stands in for UnityEngine input: Input (no touches, no keys, no mouse), Touch, Event, Screen and their enums.
namespace UnityEngine
{
    public static class Input
    {
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
        public static bool GetKey(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        G = 103,
        K = 107,
        LeftShift = 304
    }

    public sealed class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; } = EventType.Ignore;
        public Vector2 mousePosition { get; set; }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        Repaint = 7,
        Layout = 8,
        Ignore = 11
    }

    /// <summary>
    /// Unlike Unity's read-only Screen.width and Screen.height, which report the real window, these
    /// can be set and start at 1920 by 1200.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1200;
    }

    public struct NetworkPlayer
    {
        public string ipAddress => "127.0.0.1";
        public string externalIP => "127.0.0.1";
    }
}
