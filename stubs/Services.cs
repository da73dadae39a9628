// Stand-in for the Unity engine's services (time, preferences, touch input, application, scenes,
// UI) and for its ads service, written from the game's calls (not Unity's code). Preferences are
// kept in memory; no page, store or ad is opened: the stand-in prints what would be shown.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        public static float timeScale = 1;
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
    }

    public static class PlayerPrefs {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {
        internal static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Application {
        public static void OpenURL(string url) => Engine.Print($"store page {url} (stand-in: nothing is opened)");

        public static void Quit() {
            Engine.Print("application quits");
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        string value = "";

        public string text {
            get => value;
            set {
                if (this.value == value) return;
                this.value = value;
                Engine.Print($"{gameObject.name}: \"{value}\"");
            }
        }
    }

    public class Toggle : Behaviour {
        bool on = true;
        /// <summary>Called with the new value whenever isOn changes.</summary>
        public Action<bool> onValueChanged;

        public bool isOn {
            get => on;
            set {
                if (on == value) return;
                on = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The host's scene builders by build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Advertisements {
    /// <summary>Stand-in for the ads service: it shows nothing and says so.</summary>
    public static class Advertisement {
        public static void Initialize(string gameId) { }

        public static void Show(string placementId) => Engine.Print($"ad \"{placementId}\" shown (stand-in: no ad service)");
    }
}
