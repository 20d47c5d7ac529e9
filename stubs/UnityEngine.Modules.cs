// Stand-in for the rest of the Unity engine that the scripts use (UnityEngine: input, time, log,
// application, resources, camera, renderers, attributes; UnityEngine.Events,
// UnityEngine.SceneManagement, UnityEngine.UI, UnityEngine.EventSystems) and for TextMesh Pro
// (TMPro). Renderers draw nothing: Engine.Screen prints what they show; the animator animates nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { }

    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
    }

    public static class Input
    {
        internal static Dictionary<string, float> held, last;
        /// <summary>
        /// Returns the held value as given, with no smoothing, and 0 for any other name; Unity's
        /// GetAxis eases keyboard axes towards their target and fails for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => held.ContainsKey(buttonName) && !last.ContainsKey(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        // An asset named after the file when Resources/<path>.* is in the output, else null.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Path.GetFileName(path);
            return Directory.Exists(folder) && Directory.GetFiles(folder, file + ".*").Any() ? new T { name = file } : null;
        }
    }

    public struct LayerMask
    {
        public int value;
        static string[] layers;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // The layers list of ProjectSettings/TagManager.asset, one "  - Name" line per layer index.
        public static int NameToLayer(string layerName)
        {
            layers ??= File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.StartsWith("  -")).Select(l => l.Substring(3).Trim()).ToArray();
            return Array.IndexOf(layers, layerName);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The Camera component's enabled flag is not checked, whereas Unity's Camera.main takes
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.FirstOrDefault(g => g.CompareTag("MainCamera") && g.activeInHierarchy)?.GetComponent<Camera>();

        // Orthographic, 10 units above and below the centre on a 1920 x 1080 screen.
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3((position.x - transform.position.x) * 54 + 960, (position.y - transform.position.y) * 54 + 540, position.z);
    }

    public class Canvas : Behaviour { }
    public class SpriteRenderer : Behaviour { public Color color = Color.white; }
    public class LineRenderer : Behaviour { public Color startColor; }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine($"particles: {gameObject.name} {(Vector2)transform.position}");
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(call => call());
    }

    // Listeners are only set in the editor, which does not exist here.
    public class UnityEvent<T0>
    {
        public void Invoke(T0 arg0) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active, pending;
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => pending = sceneName;

        // The scene that was unloaded has no name any more.
        internal static void Changed()
        {
            foreach (UnityAction<Scene, Scene> call in activeSceneChanged?.GetInvocationList() ?? new Delegate[0])
                try
                {
                    call(new Scene(), GetActiveScene());
                }
                catch (Exception e)
                {
                    Engine.Error(e);
                }
        }

        internal static void Reset()
        {
            activeSceneChanged = null;
            active = pending = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : Behaviour { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
