// Stand-in for the engine's player loop (UnityEngine): the host's members to run frames, send the
// app to the background and end the program; script messages are called through reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool BuildingAssets, BuildingScene;
        static readonly Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();

        public const float FrameTime = 1f / 30f;

        internal static MethodInfo Method(Type t, string name)
        {
            if (_Methods.TryGetValue((t, name), out var m)) return m;
            for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return _Methods[(t, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb._Awoken || BuildingScene || mb.gameObject._IsAsset || !mb.gameObject.activeInHierarchy) return;
            mb._Awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (var mb in root.Tree().SelectMany(g => g._Components.OfType<MonoBehaviour>()).ToList())
                if (!mb._Destroyed) Awake(mb);
        }

        /// Runs a coroutine up to its next yield.
        internal static void Step(Coroutine co)
        {
            if (co._Done) return;
            if (!co._Routine.MoveNext())
            {
                co._Owner.StopCoroutine(co);
                return;
            }
            co._ResumeFrame = Time.frameCount + 1;
            co._ResumeTime = co._Routine.Current is WaitForSeconds w ? Time.time + w._Seconds : 0;
        }

        /// The host builds prefabs inside this call: the objects it makes stay outside every scene.
        public static void BuildAssets(Action build)
        {
            BuildingAssets = true;
            try { build(); } finally { BuildingAssets = false; }
        }

        internal static void BuildScene(Action build)
        {
            BuildingScene = true;
            try { build(); } finally { BuildingScene = false; }
            foreach (var mb in Behaviours.ToList())
                if (!mb._Destroyed) Awake(mb);
        }

        static IEnumerable<T> Live<T>() where T : Component =>
            Objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g._Components.OfType<T>()).ToList();

        /// One frame: time, Start, Update, coroutines, animation clips, agents, physics, LateUpdate,
        /// a pending scene load.
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // FixedUpdate is never sent in this loop, unlike Unity, which calls it on a fixed time
            // step.
            foreach (var mb in Behaviours.ToList())
                if (!mb._Destroyed && mb.isActiveAndEnabled && !mb._Started) { mb._Started = true; Call(mb, "Start"); }
            foreach (var mb in Behaviours.ToList())
                if (!mb._Destroyed && mb.isActiveAndEnabled && mb._Started) Call(mb, "Update");
            foreach (var co in Coroutines.ToList())
                if (!co._Done && Time.frameCount >= co._ResumeFrame && Time.time >= co._ResumeTime - 1e-4f) Step(co);
            Coroutines.RemoveAll(c => c._Done);
            foreach (var p in Live<ClipPlayer>()) p.Advance();
            foreach (var a in Live<NavMeshAgent>()) a.Move();
            // Triggers are checked once a frame after Update and coroutines, whereas Unity runs
            // its physics and sends trigger messages in the fixed step before Update.
            Physics.Step(Live<Collider>().Where(c => c.enabled).ToList());
            foreach (var mb in Behaviours.ToList())
                if (!mb._Destroyed && mb.isActiveAndEnabled && mb._Started) Call(mb, "LateUpdate");
            SceneManagement.SceneManager.LoadPending();
        }

        /// Runs the given seconds of frames at 30 a second.
        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// The app goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (var mb in Behaviours.ToList())
                if (!mb._Destroyed) Call(mb, "OnApplicationPause", paused);
        }

        /// Ends the running program: every object goes, kept ones too; PlayerPrefs are written.
        public static void Quit()
        {
            foreach (var go in Objects.ToList())
                if (go.transform.parent == null && !go._Destroyed) go.DestroyTree();
            Coroutines.Clear();
            Physics.Clear();
            Time.timeScale = 1f;
            PlayerPrefs.Save();
        }

        internal static void DestroyScene()
        {
            foreach (var go in Objects.ToList())
                if (go.transform.parent == null && !go._Kept && !go._Destroyed) go.DestroyTree();
        }
    }
}
