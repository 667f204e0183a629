// A plain stand-in for the Unity engine, which cannot run here: the scene, the frame loop with its
// messages, coroutines and physics step, and the scene manager. The host (play, the tests) hands in
// the scenes' builders and runs the frames; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static int SceneIndex { get; private set; }
        public static float SceneTime { get; private set; }

        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static int pendingScene = -1;

        static Action[] s_Scenes;
        static readonly List<Routine> s_Routines = new List<Routine>();
        static HashSet<(Collider, Collider)> s_Overlaps = new HashSet<(Collider, Collider)>();

        class Routine
        {
            public IEnumerator body;
            public float resumeAt;
        }

        // Takes the scenes' builders by build index and loads scene 0.
        public static void Start(params Action[] scenes)
        {
            s_Scenes = scenes;
            Load(0);
        }

        // An object kept out of the scene until it is instantiated.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            Scene.Remove(prefab);
            return prefab;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            SceneTime += deltaTime;
            Input.NextFrame();
            Awaken();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            Physics(deltaTime);
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Runs(behaviour) && behaviour.started)
                    Send(behaviour, "Update");
            // Coroutines here belong to no object and run until the next scene load, unlike Unity,
            // which stops them when their object is deactivated or destroyed.
            foreach (Routine routine in s_Routines.ToList())
                if (SceneTime >= routine.resumeAt)
                    Resume(routine);
            Scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (pendingScene >= 0)
                Load(pendingScene);
        }

        internal static void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            s_Routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
                s_Routines.Remove(routine);
            else if (routine.body.Current is WaitForSeconds wait)
                routine.resumeAt = SceneTime + wait.seconds;
        }

        static void Load(int index)
        {
            Scene.Clear();
            destroyed.Clear();
            s_Routines.Clear();
            s_Overlaps.Clear();
            pendingScene = -1;
            SceneIndex = index;
            SceneTime = 0;
            s_Scenes[index]();
            Awaken();
        }

        static void Awaken()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.gameObject.activeSelf && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeSelf;
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Physics(float deltaTime)
        {
            List<GameObject> active = Scene.Where(o => o.activeSelf).ToList();
            foreach (GameObject body in active)
            {
                Rigidbody rigidbody = body.GetComponent<Rigidbody>();
                if (rigidbody == null)
                    continue;
                if (rigidbody.useGravity)
                    rigidbody.velocity += new Vector3(0, -9.81f * deltaTime, 0);
                body.transform.position += rigidbody.velocity * deltaTime;
            }

            // A trigger fires on the first frame that two spheres overlap, one of them on a body.
            List<SphereCollider> colliders = active.SelectMany(o => o.components.OfType<SphereCollider>()).ToList();
            bool[] onBody = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    // Any overlap fires OnTriggerEnter in this stub, with no trigger flag needed,
                    // unlike Unity, which sends it only when one of the two colliders is marked as
                    // a trigger.
                    if ((!onBody[i] && !onBody[j]) || d.x * d.x + d.y * d.y + d.z * d.z >= reach * reach)
                        continue;
                    overlaps.Add((a, b));
                    if (!s_Overlaps.Contains((a, b)))
                    {
                        Trigger(a.gameObject, b);
                        Trigger(b.gameObject, a);
                    }
                }
            s_Overlaps = overlaps;
        }

        static void Trigger(GameObject target, Collider other)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                if (behaviour.enabled)
                    Send(behaviour, "OnTriggerEnter", other);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
