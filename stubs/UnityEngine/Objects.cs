// A plain stand-in for the Unity engine, which cannot run here: objects, components, behaviours and
// transforms. There is no hierarchy: each object stands alone in the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones get no Awake here until the engine's next frame starts, unlike Unity, which calls
        /// Awake on an active clone inside Instantiate.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components)
                copy.components.Add(component.CopyTo(copy));
            copy.SetActive(source.activeSelf);
            return copy;
        }

        // The object leaves the scene at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed in this stub, since a component fails the cast,
            // unlike Unity, which destroys just that component.
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.Scene.Add(this);
        }

        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponent<T>(); }

        public static GameObject Find(string name) { return Engine.Scene.FirstOrDefault(o => o.activeSelf && o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Scene.FirstOrDefault(o => o.activeSelf && o.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        // Both move and turn the object in its own space.
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { rotation *= Quaternion.Euler(eulers); }
    }
}
