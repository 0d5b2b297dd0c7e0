// A stand-in for the Unity engine: the player loop that loads scenes and calls the scripts, with a
// boxes-only physics step. The host registers each scene with a method that builds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of 0.02 s: Start where due, FixedUpdate and a physics step while timeScale > 0,
    /// Update, coroutines, sound, and last a scene load that was asked for.
    /// </summary>
    public static class PlayerLoop
    {
        public const float FrameLength = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene, pendingScene;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static bool loading;

        /// <summary>
        /// The objects of the scene, children and kept objects included.
        /// </summary>
        public static List<GameObject> Objects => objects.ToList();

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>
        /// A GameObject kept out of the scene, for Instantiate to copy in.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>
        /// Destroys everything and forgets scenes, time and the saved preferences read so far.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(go => go.DestroyTree());
            scenes.Clear();
            routines.Clear();
            activeScene = pendingScene = null;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameLength); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameLength;
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                Live<MonoBehaviour>().Where(b => b.started).ToList().ForEach(b => Call(b, "FixedUpdate"));
                Live<Rigidbody2D>().ForEach(body => Move(body, Time.deltaTime));
            }
            Live<MonoBehaviour>().Where(b => b.started).ToList().ForEach(b => Call(b, "Update"));
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && Time.frameCount >= r.frame && Time.time >= r.time - 0.001f)
                {
                    Advance(r);
                }
            }
            Live<AudioSource>().ForEach(source => source.Advance(FrameLength));
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        internal static List<T> Live<T>() => objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        internal static bool Running(GameObject go) => !loading && go.inScene && go.activeInHierarchy;

        /// <summary>
        /// Calls a script's method by name if it has one and its object is active; an exception is
        /// printed, as the engine's console would.
        /// </summary>
        internal static object Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Awake once, then OnEnable, for the behaviours of an object that became active and of its
        /// active children.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (!Running(go))
            {
                return;
            }
            go.components.OfType<MonoBehaviour>().ToList().ForEach(Enable);
            go.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        private static void Load(string scene)
        {
            pendingScene = null;
            objects.Where(go => !Kept(go)).ToList().ForEach(go => go.DestroyTree());
            activeScene = scene;
            int first = objects.Count;
            loading = true;
            scenes[scene]();
            loading = false;
            objects.Skip(first).Where(go => go.transform.parent == null).ToList().ForEach(Wake);
        }

        private static bool Kept(GameObject go) => go.kept || (go.transform.parent != null && Kept(go.transform.parent.gameObject));

        /// <summary>
        /// Gravity and velocity move the body; a trigger it meets is reported once, and a solid
        /// box stops it falling through its top.
        /// </summary>
        private static void Move(Rigidbody2D body, float dt)
        {
            Collider2D own = body.GetComponent<Collider2D>();
            if (!body.simulated || own == null)
            {
                return;
            }
            Transform t = body.transform;
            float oldBottom = t.position.y - own.size.y / 2;
            body.velocity.y -= 9.81f * dt;
            t.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt);
            List<Collider2D> touching = new List<Collider2D>();
            foreach (Collider2D other in Live<Collider2D>().Where(c => c != own && Overlap(own, c)))
            {
                if (other.isTrigger)
                {
                    touching.Add(other);
                    if (!body.triggers.Contains(other))
                    {
                        body.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnTriggerEnter2D", other));
                    }
                }
                float top = other.transform.position.y + other.size.y / 2;
                if (!other.isTrigger && body.velocity.y <= 0 && oldBottom >= top - 0.001f)
                {
                    t.position = new Vector3(t.position.x, top + own.size.y / 2, t.position.z);
                    body.velocity.y = 0;
                }
            }
            body.triggers = touching;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) <= (a.size.x + b.size.x) / 2 && Math.Abs(d.y) <= (a.size.y + b.size.y) / 2;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        /// <summary>
        /// Drops the coroutines of destroyed and inactive behaviours.
        /// </summary>
        internal static void StopIdleCoroutines() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy || r.owner.destroyed);

        /// <summary>
        /// Runs one step; WaitForSeconds waits in scaled time, anything else one frame.
        /// </summary>
        private static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.steps.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount + 1;
            r.time = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>
        /// A running coroutine and when it may go on.
        /// </summary>
        private sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float time;
        }
    }
}
