// Stand-in for the Unity engine: the frame loop, coroutines and scenes. The host gives the build
// list and a builder per scene, and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now;
        static int frame;

        public static IEnumerable<GameObject> Objects => objects;

        // Runs the scripts' [RuntimeInitializeOnLoadMethod]s and loads the first scene.
        public static void Boot(IList<string> buildList, Action<string> buildScene, Assembly scripts, string firstScene)
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Application.Reset();
            SceneManager.buildList = buildList;
            SceneManager.builder = buildScene;
            // Unity calls these methods after the first scene has loaded by default. This stub
            // calls all of them before loading it.
            foreach (var method in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                    method.Invoke(null, null);
            SceneManager.Load(firstScene);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            frame++;
            // Unity runs Awake and OnEnable as soon as an active object gets the component. This
            // stub calls OnEnable only at the next Frame, and never calls Awake, OnDisable or
            // LateUpdate.
            foreach (var behaviour in behaviours.ToArray())
            {
                bool active = behaviour.gameObject.activeInHierarchy;
                if (active && !behaviour.enabledSeen)
                    Call(behaviour, "OnEnable");
                behaviour.enabledSeen = active;
            }
            foreach (var behaviour in behaviours.ToArray())
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var behaviour in behaviours.ToArray())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(coroutine);
                else if (coroutine.frame != frame && Ready(coroutine))
                    Step(coroutine);
            }
            SceneManager.LoadPending();
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.wait)
            {
                case WaitForSeconds _: return now + 1e-6 >= coroutine.resumeAt;
                case WWW www: return www.Wait(TimeSpan.FromSeconds(Time.deltaTime));
                default: return true;
            }
        }

        // Runs a coroutine to its next yield; a nested IEnumerator runs at once, in its place.
        internal static void Step(Coroutine coroutine)
        {
            coroutine.frame = frame;
            try
            {
                while (coroutine.stack.Count > 0)
                {
                    var routine = coroutine.stack.Peek();
                    if (!routine.MoveNext())
                    {
                        coroutine.stack.Pop();
                        continue;
                    }
                    if (routine.Current is IEnumerator nested)
                    {
                        coroutine.stack.Push(nested);
                        continue;
                    }
                    coroutine.wait = routine.Current;
                    if (routine.Current is WaitForSeconds wait)
                        coroutine.resumeAt = now + wait.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            coroutines.Remove(coroutine);
        }

        internal static void Unload()
        {
            Remove(o => !o.Root.kept);
        }

        internal static void Remove(Func<GameObject, bool> which)
        {
            foreach (var gameObject in objects.Where(which))
                gameObject.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.gameObject.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    // The audio clock: the seconds of frames run so far.
    public static class AudioSettings
    {
        public static double dspTime => EngineLoop.now;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static IList<string> buildList;
        internal static Action<string> builder;
        static Scene active;
        static string pending;

        public static Scene GetActiveScene() { return active; }

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { pending = buildList[sceneBuildIndex]; }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Load(pending);
        }

        internal static void Load(string sceneName)
        {
            pending = null;
            if (!buildList.Contains(sceneName))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not in the build list.");
                return;
            }
            EngineLoop.Unload();
            active = new Scene { name = sceneName, buildIndex = buildList.IndexOf(sceneName) };
            builder(sceneName);
        }
    }
}
