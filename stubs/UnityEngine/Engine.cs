// Stand-in for the Unity engine's player loop: wakes scripts, runs frames (Start, Update, coroutines,
// tweens, animators, audio clocks, destroys, scene switch) and loads scenes from the builders that
// the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;
        private static int frame;

        /// <summary>
        /// Destroys every object, kept ones too, and sets the clocks back, as a fresh start of the
        /// program would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                DestroyNow(go);
            routines.Clear();
            toDestroy.Clear();
            sceneLoads.Clear();
            TweenManager.KillAll();
            Time.Reset();
            Input.Clear();
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.Advance(seconds);
            Input.NextFrame();

            foreach (MonoBehaviour script in scripts.ToList())
            {
                if (Runs(script) && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            // Only Start and Update run each frame. Unity also calls FixedUpdate and LateUpdate,
            // which never run here.
            foreach (MonoBehaviour script in scripts.ToList())
            {
                if (Runs(script) && script.started)
                    Call(script, "Update");
            }

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.done && routine.frame < frame && IsReady(routine))
                    Step(routine);
            }
            routines.RemoveAll(r => r.done);

            TweenManager.Update(Time.deltaTime);

            foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Component component in go.components.ToList())
                {
                    (component as Animator)?.Tick(Time.deltaTime);
                    (component as AudioSource)?.Tick(seconds);
                }
            }

            foreach (Object obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();

            if (sceneLoads.Count > 0 && sceneLoads[0].allowSceneActivation)
            {
                AsyncOperation load = sceneLoads[0];
                sceneLoads.RemoveAt(0);
                LoadScene(load.sceneName);
            }
        }

        internal static void LoadScene(string name)
        {
            if (!SceneManager.builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }

            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                DestroyNow(go);

            SceneManager.activeScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }

            foreach (MonoBehaviour script in scripts.ToList())
                Wake(script);
            SceneManager.OnSceneLoaded(name);
        }

        internal static void AddScript(MonoBehaviour script)
        {
            scripts.Add(script);
            if (!building)
                Wake(script);
        }

        private static void Wake(MonoBehaviour script)
        {
            if (script.awoken || script.destroyed || !script.gameObject.activeInHierarchy)
                return;
            script.awoken = true;
            Call(script, "Awake");
            if (script.enabled)
                Call(script, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go)
        {
            // Deactivation calls nothing here, unlike Unity, which calls OnDisable on the scripts
            // at and below the object.
            if (building || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour script in scripts.Where(s => IsUnder(s.transform, go.transform)).ToList())
            {
                if (!script.awoken)
                    Wake(script);
                else if (script.enabled)
                    Call(script, "OnEnable");
            }
        }

        private static bool IsUnder(Transform transform, Transform ancestor) =>
            transform != null && (transform == ancestor || IsUnder(transform.parent, ancestor));

        private static bool Runs(MonoBehaviour script) =>
            script.awoken && !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        /// <summary>
        /// Calls a parameterless method of the script by name, whatever its access, as Unity calls
        /// messages. An exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour script, string methodName)
        {
            if (!methods.TryGetValue((script.GetType(), methodName), out MethodInfo method))
            {
                for (Type type = script.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(script.GetType(), methodName)] = method;
            }

            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        internal static void StopCoroutines(Func<Routine, bool> which)
        {
            foreach (Routine routine in routines.Where(which))
                routine.done = true;
        }

        private static bool IsReady(Routine routine)
        {
            // A coroutine stops with its object, when that is destroyed or deactivated.
            if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
            {
                routine.done = true;
                return false;
            }

            switch (routine.body.Current)
            {
                case WaitForSeconds _:
                    return Time.time >= routine.resumeAt;
                case WWW www:
                    return www.isDone;
                // Any other yield, including a nested coroutine or IEnumerator, resumes on the
                // next frame. Unity instead waits for a yielded coroutine to finish.
                default:
                    return true;
            }
        }

        private static void Step(Routine routine)
        {
            routine.frame = frame;
            try
            {
                if (!routine.body.MoveNext())
                {
                    routine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                routine.done = true;
                return;
            }

            if (routine.body.Current is WaitForSeconds wait)
                routine.resumeAt = Time.time + wait.seconds;
        }

        /// <summary>
        /// Destroying only marks and removes the object. OnDisable and OnDestroy are never called,
        /// unlike in Unity.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component component in go.components)
                    component.destroyed = true;
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
                scripts.RemoveAll(s => s.gameObject == go);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                scripts.Remove(component as MonoBehaviour);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
