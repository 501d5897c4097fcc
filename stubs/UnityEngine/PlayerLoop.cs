// Stand-in for the Unity engine's player loop: the stand-in's own small class, not a Unity API.
// It loads the scene built in code (Awake on every behaviour in creation order, then Start) and then
// runs frames of a fixed step: Start for new behaviours, Update, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float Step = 0.025f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;
        static long frame;

        /// <summary>
        /// The loop's clock in seconds.
        /// </summary>
        public static double Time => frame * (double)Step;

        /// <summary>
        /// How many exceptions from scripts have been printed.
        /// </summary>
        public static int Exceptions { get; private set; }

        /// <summary>
        /// Every object in the scene, shown or hidden, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c, bool awake)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (awake)
                {
                    Activated(b.gameObject);
                }
            }
        }

        /// <summary>
        /// After the load, a behaviour wakes as soon as its object is active in the hierarchy.
        /// </summary>
        internal static void Activated(GameObject go)
        {
            if (loaded && go.activeInHierarchy)
            {
                foreach (MonoBehaviour b in go.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
                {
                    Awake(b);
                }
            }
        }

        public static void Load()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Awake(b);
                }
            }
            loaded = true;
            StartNew();
        }

        /// <summary>
        /// Runs frames until the clock has moved on by the given seconds.
        /// </summary>
        public static void Run(double seconds)
        {
            for (long end = frame + (long)Math.Round(seconds / Step); frame < end;)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            StartNew();
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && Time >= c.resumeAt - 1e-9)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void Awake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                m = messages[key] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (m != null)
            {
                Send(() => m.Invoke(b, null));
            }
        }

        /// <summary>
        /// Calls the method on every behaviour that has it, as a message from the engine.
        /// </summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null && !b.destroyed)
                {
                    Send(() => m.Invoke(b, args));
                }
            }
        }

        /// <summary>
        /// Runs a script's code; an exception is printed and the loop goes on, as in Unity.
        /// </summary>
        public static void Send(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException invoked ? invoked.InnerException : e);
            }
        }

        static void Report(Exception e)
        {
            Exceptions++;
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>
        /// Runs the coroutine to its next yield: a WaitForSeconds resumes it once the clock has
        /// passed that time, anything else on the next frame.
        /// </summary>
        static void Advance(Coroutine c)
        {
            if (c.owner.destroyed)
            {
                c.done = true;
                return;
            }
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.resumeAt = Time + Math.Max(c.routine.Current is WaitForSeconds w ? w.seconds : 0, Step);
        }

        /// <summary>
        /// Clears the scene, the clock and the exception count for the next run.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            loaded = false;
            frame = 0;
            Exceptions = 0;
        }
    }
}
