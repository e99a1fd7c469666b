// Stand-in for Unity's player loop and the trigger part of its physics engine: it steps frames (Awake,
// Start, Update, Invokes, coroutines, LateUpdate), carries out timed destroys, and delivers the trigger
// contacts that the example and the tests declare. Reset empties the scene between tests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
        static readonly List<(double at, Object target)> doomed = new List<(double, Object)>();
        internal static double now;
        static int frame;
        const double Slack = 1e-6;

        /// <summary>Empties the scene and sets the clock to zero; the loaded scene gets the given name.</summary>
        public static void Reset(string scene = "Game")
        {
            Clear();
            now = frame = 0;
            Time.time = Time.deltaTime = 0f;
            RenderSettings.skybox = null;
            SceneManager.loaded = scene;
        }

        internal static void Clear()
        {
            foreach (var o in objects.ToArray())
                o.TearDown();
            behaviours.Clear();
            contacts.Clear();
            doomed.Clear();
        }

        /// <summary>Runs frames of deltaTime for the given number of seconds.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int n = (int)System.Math.Round(seconds / deltaTime); n > 0; n--)
                Step(deltaTime);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var (a, b) in contacts.ToArray())
                Send(a, b, "OnTriggerStay");
            foreach (var b in Live())
                b.Call("Update");
            foreach (var b in behaviours.ToArray())
                if (b.destroyed || !b.gameObject.activeInHierarchy)
                    b.routines.Clear();
            foreach (var b in Live())
                RunDue(b);
            foreach (var d in doomed.Where(d => d.at <= now + Slack).ToArray())
            {
                doomed.Remove(d);
                Destroy(d.target, 0f);
            }
            foreach (var b in Live())
                b.Call("LateUpdate");
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    yield return b;
        }

        static void RunDue(MonoBehaviour b)
        {
            foreach (var t in b.timers.ToArray())
            {
                if (!b.timers.Contains(t) || t.at > now + Slack)
                    continue;
                if (t.rate < 0)
                    b.timers.Remove(t);
                else
                    t.at += t.rate;
                b.Call(t.method);
            }
            foreach (var r in b.routines.ToArray())
                if (b.routines.Contains(r) && frame >= r.frame && r.at <= now + Slack)
                    Resume(b, r);
        }

        /// <summary>Runs a coroutine to its next yield, and sets when it goes on.</summary>
        internal static void Resume(MonoBehaviour b, Routine r)
        {
            if (!r.body.MoveNext())
            {
                b.routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            r.at = r.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>Awake for each behaviour whose object is now active in the hierarchy.</summary>
        internal static void Awaken()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (!target)
                return;
            if (delay > 0)
                doomed.Add((now + delay, target));
            else
                target.TearDown();
        }

        internal static T Find<T>() where T : Object
        {
            foreach (var o in objects)
                if (o.activeInHierarchy)
                    foreach (var c in o.components)
                        if (c is T found)
                            return found;
            return null;
        }

        /// <summary>Two colliders start touching: OnTriggerEnter now, OnTriggerStay each frame after.</summary>
        public static void Touch(Collider a, Collider b)
        {
            contacts.Add((a, b));
            Send(a, b, "OnTriggerEnter");
        }

        /// <summary>Two colliders stop touching: OnTriggerExit.</summary>
        public static void Untouch(Collider a, Collider b)
        {
            contacts.Remove((a, b));
            Send(a, b, "OnTriggerExit");
        }

        static void Send(Collider a, Collider b, string message)
        {
            if (!a || !b || !a.enabled || !b.enabled || !(a.isTrigger || b.isTrigger)
                || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                return;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (!m.destroyed)
                        m.Call(message, other);
        }
    }
}
