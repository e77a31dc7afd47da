// Not part of Unity's API: the stand-in's handle for the host (the example and the tests). It
// registers scene builders by name, loads scenes, runs frames, and sets the pointer, its buttons
// and the keys between frames. Nothing in src/ uses it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string ActiveScene => Engine.activeScene;

        /// <summary>Every line the game logs, with its level.</summary>
        public static event Action<LogType, string> Logged
        {
            add => Debug.Logged += value;
            remove => Debug.Logged -= value;
        }

        /// <summary>Raised after a scene's builder has run and its objects have woken.</summary>
        public static event Action<string> SceneLoaded
        {
            add => Engine.SceneLoaded += value;
            remove => Engine.SceneLoaded -= value;
        }

        /// <summary>The builder creates the scene's objects and sets their fields; Awake runs after it.</summary>
        public static void RegisterScene(string name, Action builder) => Engine.sceneBuilders[name] = builder;

        /// <summary>Loads at once and runs the first frame; a name with no builder logs an error, as a load from the game does.</summary>
        public static void LoadScene(string name)
        {
            if (Engine.RequestScene(name) == null) return;
            Engine.CancelRequest();
            Engine.LoadNow(name);
            RunFrame();
        }

        /// <summary>Keeps the object out of the scene, as a prefab asset: no messages, not found, copied by Instantiate.</summary>
        public static T MakePrefab<T>(T prefab) where T : Object
        {
            GameObject go = prefab is Component c ? c.gameObject : prefab as GameObject;
            go.transform.SetParent(null, false);
            go.isAsset = true;
            return prefab;
        }

        public static void RunFrame() => Engine.Frame();

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Engine.FrameSeconds - 1e-4));

        /// <summary>The pointer, in screen pixels.</summary>
        public static void SetPointer(Vector2 screen) => Input.mousePosition = new Vector3(screen.x, screen.y, 0);

        /// <summary>The pointer over a world point, through the main camera.</summary>
        public static void SetPointerAtWorld(Vector3 world)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(world);
            SetPointer(new Vector2(s.x, s.y));
        }

        public static void SetMouseButton(int button, bool pressed) => Input.Set(button, pressed);

        public static void SetKey(KeyCode key, bool pressed) => Input.Set(key, pressed);

        /// <summary>Live objects of the scene (and those kept across loads), in creation order.</summary>
        public static IEnumerable<GameObject> Objects => Engine.LiveObjects();

        /// <summary>Destroys everything and starts the loop afresh (time, input, tweens), for a new test.</summary>
        public static void Reset() => Engine.Reset();
    }
}
