// Stand-in for the engine's runtime services: application, time, screen, input, resources, log.
// Each does for its caller what the engine does; the host (EngineHost) sets what the device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
        /// <summary>
        /// Only logs the URL in this stub; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        /// <summary>
        /// Only logs in this stub; Unity closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return EngineHost.frameTime * timeScale; } }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        public static int sleepTimeout;
    }

    public static class QualitySettings
    {
        public static int currentLevel;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = index; }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    public enum KeyCode { None, Escape }

    /// <summary>Positions are counted from the bottom of the screen.</summary>
    public struct Touch
    {
        public Vector2 position;
    }

    public struct AccelerationEvent
    {
        public Vector3 acceleration;
    }

    /// <summary>What the host set for this frame.</summary>
    public static class Input
    {
        public static Touch[] touches { get { return EngineHost.touches.Select(p => new Touch { position = new Vector2(p.x, Screen.height - p.y) }).ToArray(); } }
        public static AccelerationEvent[] accelerationEvents { get { return EngineHost.acceleration.Select(a => new AccelerationEvent { acceleration = a }).ToArray(); } }
        public static bool GetMouseButton(int button) { return button == 0 && EngineHost.mouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseButton && !EngineHost.mouseButtonBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !EngineHost.mouseButton && EngineHost.mouseButtonBefore; }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { return EngineHost.keys.Contains(name.ToLowerInvariant()); }
        public static bool anyKey { get { return EngineHost.keys.Count > 0 || EngineHost.mouseButton; } }

        public static float GetAxis(string axisName)
        {
            float v;
            return EngineHost.axes.TryGetValue(axisName, out v) ? v : 0;
        }
    }

    /// <summary>Loads raw/NAME from NAME.xml in the Resources folder beside the build.</summary>
    public static class Resources
    {
        /// <summary>
        /// Ignores the type and reads a .xml file beside the build into a TextAsset, or gives null
        /// if there is none; Unity loads a built asset of the requested type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.log(message == null ? "Null" : message.ToString()); }
    }
}
