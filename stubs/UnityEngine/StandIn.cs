// A plain stand-in for the Unity engine: the host API (not Unity's; the game never uses it). The example
// and the tests build scenes, register prefabs, set input and step frames through it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class StandIn
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "standin-persistent");

        /// <summary>What Application.persistentDataPath returns.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; Directory.CreateDirectory(value); }
        }

        /// <summary>What Application.internetReachability returns.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The "result" the KL SDK stand-in's login answers with (0: signed in).</summary>
        public static int loginResult { get; set; }

        /// <summary>Every Debug.Log*, Application.OpenURL and toast line (also printed).</summary>
        public static List<string> log { get; } = new List<string>();

        /// <summary>A fresh engine: no objects, time 0, timeScale 1, no scenes or prefabs, input and log cleared,
        /// PlayerPrefs reloaded from persistentDataPath.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Scheduler.Reset();
            PhysicsWorld.Reset();
            Time.Reset();
            Input.Reset();
            log.Clear();
            PlayerPrefs.Reload();
            Random.InitState(0);
        }

        /// <summary>Application.LoadLevel(Async)(buildIndex) runs this builder (inside Build).</summary>
        public static void RegisterScene(int buildIndex, Action builder) { Engine.RegisterScene(buildIndex, builder); }

        /// <summary>Unity loading the first scene at start: builds it, without OnLevelWasLoaded.</summary>
        public static void LoadScene(int buildIndex) { Engine.LoadScene(buildIndex, false); }

        /// <summary>Builds objects as a scene load does: Awake / OnEnable are held back until the builder returns,
        /// then sent in creation order.</summary>
        public static void Build(Action builder) { Engine.Build(builder); }

        /// <summary>Makes go and its children an asset (out of the scene, no messages); Instantiate clones it
        /// into the scene. Build prefabs inside Build (or inactive) so that they get no Awake.</summary>
        public static GameObject Prefab(GameObject go)
        {
            Engine.MakeAsset(go);
            return go;
        }

        /// <summary>Resources.Load&lt;GameObject&gt;(name) returns prefab.</summary>
        public static void RegisterPrefab(string name, GameObject prefab) { Engine.prefabs[name] = prefab; }

        /// <summary>One frame: time; Start for scripts enabled since; physics and particles; Update; coroutines,
        /// Invokes and engine callbacks; LateUpdate; end-of-frame coroutines; Destroys; a requested scene load.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Scheduler.WaitForRequests(deltaTime);
            Time.Advance(deltaTime);
            Input.NextFrame();
            Engine.RunStarts();
            PhysicsWorld.Step(Time.deltaTime);
            Engine.Broadcast("Update");
            Scheduler.RunFrame();
            Engine.Broadcast("LateUpdate");
            Scheduler.RunEndOfFrame();
            Engine.RunDestroys();
            Engine.RunSceneLoads();
        }

        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Steps until done() holds (checked before each frame); false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step(deltaTime);
            }
            return done();
        }

        /// <summary>Not in Unity's host contract: the application going to the background (true) or coming back
        /// (false), as OnApplicationFocus / OnApplicationPause to every script of every active object.</summary>
        public static void Pause(bool paused)
        {
            if (paused) { Engine.SendToAll("OnApplicationFocus", false); Engine.SendToAll("OnApplicationPause", true); }
            else { Engine.SendToAll("OnApplicationPause", false); Engine.SendToAll("OnApplicationFocus", true); }
        }

        /// <summary>Input.mousePosition and mouse button 0.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Input.mousePosition = screenPosition;
            Input.Set(KeyCode.Mouse0, held);
        }

        /// <summary>The touches of the next frame; on the frames after, Began and Moved touches are Stationary
        /// and Ended or Canceled ones are gone.</summary>
        public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

        internal static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            log.Add(line);
            Console.WriteLine(line);
        }
    }
}
