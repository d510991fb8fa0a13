// Stand-in for the Unity player, not part of Unity's API: it holds the scene's objects, runs frames
// (Start, Update, FixedUpdate, OnGUI by name, as Unity finds its messages), loads scenes from the
// builders the host registers, passes on keys, swipes and the app's pause, focus and quit, and
// describes the screen for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action> nextFrame = new List<Action>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly HashSet<GameObject> persistent = new HashSet<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<string> labels = new List<string>();
        internal static string pendingScene;
        internal static string activeScene;

        /// <summary>Set once the application has quit; frames no longer run.</summary>
        public static bool HasQuit { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads the first scene at once.</summary>
        public static void Start(string firstScene) => Load(firstScene);

        /// <summary>Forgets every object, scene and setting kept in memory, as at a new start.</summary>
        public static void Reset()
        {
            foreach (Component c in components) c.destroyed = true;
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            components.Clear();
            persistent.Clear();
            pendingDestroy.Clear();
            nextFrame.Clear();
            keysNext.Clear();
            keysDown.Clear();
            labels.Clear();
            scenes.Clear();
            pendingScene = activeScene = null;
            HasQuit = false;
            Time.time = 0;
            PlayerPrefs.Forget();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Instance = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
        public static bool RunFrame()
        {
            if (HasQuit) return false;
            Time.time += Time.deltaTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            labels.Clear();
            Action[] queued = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in queued)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            Behaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray<Behaviour>();
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (string message in new[] { "Update", "FixedUpdate", "OnGUI" })
            {
                foreach (Behaviour b in behaviours)
                {
                    if (b.started && IsLive(b)) Send(b, message);
                }
            }

            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject o in objects.ToArray())
                {
                    if (!persistent.Contains(o.Root)) DestroyNow(o);
                }
                Load(name);
                return true;
            }
            return false;
        }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysNext.Add(key);

        /// <summary>A finger swiped across the touchscreen by this many pixels.</summary>
        public static void Swipe(Vector2 delta) => Lean.Touch.LeanTouch.Swipe(delta);

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused) => SendToAll("OnApplicationPause", paused);

        public static void Focus(bool focused) => SendToAll("OnApplicationFocus", focused);

        internal static void Quit()
        {
            if (HasQuit) return;
            SendToAll("OnApplicationQuit");
            HasQuit = true;
        }

        /// <summary>Runs at the start of the next frame (the ads' events come from the main loop).</summary>
        internal static void OnNextFrame(Action action) => nextFrame.Add(action);

        internal static void SendToObject(GameObject target, string message, params object[] args)
        {
            foreach (Component c in target.components.OfType<MonoBehaviour>().ToArray()) Send(c, message, args);
        }

        /// <summary>What the screen shows: the scene, its texts, images, animated and camera objects,
        /// GUI labels and the sounds playing.</summary>
        public static string DescribeScreen()
        {
            StringBuilder screen = new StringBuilder("== scene " + activeScene + " ==\n");
            foreach (Component c in components.Where(c => c.gameObject.activeInHierarchy))
            {
                if (c is Text text)
                    screen.AppendLine(text.name + ": " + text.text);
                else if (c is Image image)
                    screen.AppendLine(image.name + ": sprite " + (image.sprite == null ? "none" : image.sprite.name) + ", fill " + image.fillAmount);
                else if (c is Animator animator && animator.enabled)
                    screen.AppendLine(animator.name + " at " + animator.transform.position + (animator.state == null ? "" : ", plays " + animator.state));
                else if (c is Camera)
                    screen.AppendLine(c.name + " at " + c.transform.position);
                else if (c is AudioSource audio && audio.isPlaying)
                    screen.AppendLine("sound " + audio.name + " playing, volume " + audio.volume);
            }
            foreach (string label in labels) screen.AppendLine("label: " + label);
            return screen.ToString();
        }

        static bool IsLive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
                return;
            }
            activeScene = name;
            build();
        }

        static void SendToAll(string message, params object[] args)
        {
            foreach (Behaviour b in components.OfType<MonoBehaviour>().Where(IsLive).ToArray()) Send(b, message, args);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject child in objects.Where(c => c.transform.parent == go.transform).ToArray()) DestroyNow(child);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                objects.Remove(go);
                persistent.Remove(go);
            }
            else
            {
                if (o is MonoBehaviour) Send((Component)o, "OnDestroy");
                components.Remove((Component)o);
            }
            o.destroyed = true;
        }

        /// <summary>Calls the message by name, public or not; an exception is logged and the frame goes on.</summary>
        static void Send(Component target, string message, params object[] args)
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
    }
}
