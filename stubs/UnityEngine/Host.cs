// Stand-in for the Unity engine's player loop (no Unity code): the host that tests and the start drive frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal const float Eps = 1e-4f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Everything printed (Debug.Log, OpenURL, movies, ads, share sheet, Play Games), the errors among it, the sounds played.
        public static readonly List<string> Printed = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> Sounds = new List<string>();

        public static void Print(string text)
        {
            Console.WriteLine(text);
            Printed.Add(text);
        }

        internal static void Error(string text)
        {
            Print("ERROR: " + text);
            Errors.Add(text);
        }

        // Marks a tree as an asset: out of the scene, Instantiate gives live copies. Objects parented under it become assets too.
        public static GameObject Prefab(GameObject go)
        {
            go.MarkAsset();
            return go;
        }

        public static GameObject Prefab(string name) => Prefab(new GameObject(name));

        // A click or tap: OnMouseDown and OnMouseUp, then the object's button if it has one.
        public static void Click(GameObject go)
        {
            if (!go || !go.live)
            {
                return;
            }
            // In this stub both mouse messages reach any live object without a collider or
            // raycast, and OnMouseUpAsButton is never sent; Unity requires a collider.
            Send(go, "OnMouseDown", null);
            Send(go, "OnMouseUp", null);
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                button.onClick.Invoke();
            }
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = Time.fixedDeltaTime = dt;
            Time.time += dt;
            Input.NextFrame();
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour m in Behaviours().Where(m => !m.started && m.awoken && m.enabled && m.gameObject.live))
                {
                    m.started = again = true;
                    Call(m, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per frame, with fixedDeltaTime equal to the frame's
            // dt, whereas Unity runs it zero or more times per frame at its own fixed step.
            foreach (MonoBehaviour m in Behaviours().Where(Runs))
            {
                Call(m, "FixedUpdate", null);
            }
            Physics2D.Contacts();
            // Update runs once per frame as in Unity, but LateUpdate is never sent in this stub.
            foreach (MonoBehaviour m in Behaviours().Where(Runs))
            {
                Call(m, "Update", null);
            }
            foreach (var call in invokes.ToArray())
            {
                if (Dead(call.owner) || call.at <= Time.time + Eps)
                {
                    invokes.Remove(call);
                    if (!Dead(call.owner))
                    {
                        Call(call.owner, call.method, null);
                    }
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.done |= Dead(c.owner);
                if (!c.done && Ready(c))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Animator a in objects.ToArray().Where(g => g.live).SelectMany(g => g.components.OfType<Animator>()).ToArray())
            {
                if (a.enabled)
                {
                    a.Tick();
                }
            }
            foreach (var d in destroys.ToArray().Where(d => d.at <= Time.time + Eps))
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (SceneManager.pending != null)
            {
                LoadScene();
            }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - Eps); i > 0; i--)
            {
                Frame(dt);
            }
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames = 1000, float dt = 0.02f)
        {
            for (int i = 0; i < maxFrames && !cond(); i++)
            {
                Frame(dt);
            }
            return cond();
        }

        // Everything destroyed; clocks, input, prints, scenes, layers, prefs, Social and Play Games back to the start.
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Printed.Clear();
            Errors.Clear();
            Sounds.Clear();
            Time.time = 0;
            Time.deltaTime = Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.scenes.Clear();
            SceneManager.pending = null;
            Physics2D.touching.Clear();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
        static bool Runs(MonoBehaviour m) => m.started && m.enabled && !m.destroyed && m.gameObject.live;
        static bool Dead(MonoBehaviour m) => m.destroyed || !m.gameObject.live;

        // Unity's messages: a method of that name on the script's own class, any visibility, with no parameter or one.
        internal static bool Call(MonoBehaviour m, string name, object arg)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                // In this stub any message that returns an IEnumerator is started as a coroutine,
                // whereas Unity allows this only for some messages, such as Start, and not for
                // Update.
                object result = method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine)
                {
                    m.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Error(inner.GetType().Name + " in " + type.Name + "." + name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n')[0].Trim());
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
            {
                found |= Call(m, name, arg);
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.live)
            {
                Error("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds the simulated clock, WWW its end.
        static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    c.wait = c.routine.Current;
                    c.resumeAt = Time.time + (c.wait is WaitForSeconds w ? w.seconds : 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Error(e.GetType().Name + " in a coroutine of " + c.owner.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
            c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            return c.wait is WWW w ? w.isDone : c.resumeAt <= Time.time + Eps;
        }

        internal static void StopInactive()
        {
            coroutines.ForEach(c => c.done |= Dead(c.owner));
            invokes.RemoveAll(call => Dead(call.owner));
        }

        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (Transform child in go.rect.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.parent?.children.Remove(go.rect);
                go.components.ForEach(c => c.destroyed = true);
                objects.Remove(go);
            }
            else if (target is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        // Every scene object goes, but for those kept with DontDestroyOnLoad (and assets); then the scene's builder runs.
        static void LoadScene()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject g in objects.ToArray().Where(g => !g.asset && !g.keep && g.transform.parent == null))
            {
                DestroyNow(g);
            }
            if (SceneManager.scenes.TryGetValue(name, out Action build))
            {
                build();
            }
            else
            {
                Error("Scene " + name + " is not registered");
            }
        }
    }
}
